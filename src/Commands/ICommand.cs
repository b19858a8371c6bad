/*
 * Command contracts run against a CommandContext, either with or without a result.
 */
namespace BradeMex.NET.Commands;

public interface ICommand
{
    Task ExecuteAsync(CommandContext context);
}

public interface ICommand<T>
{
    Task<T> ExecuteAsync(CommandContext context);
}
