using BradeMex.NET.Helpers;
using BradeMex.NET.Models;

namespace BradeMex.NET.Commands;

/// <summary>
///     Sends a command to subscribe to button status change events.
/// </summary>
public class SubscribeToButtonStatusCommand : ICommand
{
    /// <summary>
    ///     Sends command to subscribe to button status change events.
    /// </summary>
    /// <param name="clientTag">The client tag for the subscriptions.</param>
    /// <param name="buttonId">The ID of the button.</param>
    public SubscribeToButtonStatusCommand(string clientTag, int buttonId)
    {
        ClientTag = clientTag;
        ButtonId = buttonId;
    }

    /// <summary>
    /// Identifies the one button whose status events are subscribed to.
    /// </summary>
    public int ButtonId { get; }

    public string ClientTag { get; }

    public async Task ExecuteAsync(CommandContext context)
    {
        // The request goes out under ClientTag so components filtering on that tag receive the
        // events; a failure throws without the status code.
        var res = await context.SendJsonMessage<LeapBaseMessage>(
            ProtocolUtil.BuildButtonStatusSubscribeRequest(ButtonId), ClientTag);

        if (!res.IsSuccessStatusCode())
            throw new Exception("Failed to subscribe to button.");
    }
}
