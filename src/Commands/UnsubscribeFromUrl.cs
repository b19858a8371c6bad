/*
 * Sends an unsubscribe request for whatever URL the caller supplies and throws when the reply does
 * not report success.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Commands;

/// <summary>
///     Unsubscribes from the provided URL.
/// </summary>
public class UnsubscribeFromUrl : ICommand
{
    public UnsubscribeFromUrl(string url)
    {
        Url = url;
    }

    public string Url { get; set; }

    public async Task ExecuteAsync(CommandContext context)
    {
        // Only the header URL and the communique type are set; the request carries no body and no
        // client tag.
        var res = await context.SendJsonMessage<LeapBaseMessage>(new LeapBaseMessage
        {
            Header = { Url = Url },
            CommuniqueType = CommuniqueType.UnsubscribeRequest
        });

        if (!res.IsSuccessStatusCode())
            throw new Exception("Failed to unsubscribe from all areas.");
    }
}
