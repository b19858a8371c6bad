/*
 * Hands a client tag back to the context and completes synchronously, undoing what
 * ObtainClientTagCommand hands out.
 */
namespace BradeMex.NET.Commands;

public class ReleaseClientTagCommand : ICommand
{
    public string ClientTag { get; }

    public ReleaseClientTagCommand(string clientTag)
    {
        ClientTag = clientTag;
    }

    public Task ExecuteAsync(CommandContext context)
    {
        context.ReleaseClientTag(ClientTag);
        return Task.CompletedTask;
    }
}
