/*
 * Wraps the context's client-tag allocation as a command that completes synchronously with the new
 * tag.
 */
namespace BradeMex.NET.Commands
{
    public class ObtainClientTagCommand : ICommand<string>
    {
        public Task<string> ExecuteAsync(CommandContext context)
        {
            var tag = context.ObtainNewClientTag();
            return Task.FromResult(tag);
        }
    }
}
