/*
 * Sends a read request to the server ping URL and throws unless the reply reports success, so
 * callers can check that the connection answers.
 */
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Commands
{
    /// <summary>
    ///     Command to ping the server.
    /// </summary>
    public class PingCommand : ICommand
    {
        public async Task ExecuteAsync(CommandContext context)
        {
            var res = await context.SendJsonMessage<LeapBaseMessage>(new LeapBaseMessage
            {
                CommuniqueType = CommuniqueType.ReadRequest,
                Header = { Url = "/server/status/ping" }
            }).ConfigureAwait(false);

            // Any non-success reply ends in an exception that names the status code from the reply
            // header.
            if (res.IsSuccessStatusCode()) return;
            throw new Exception(
                "Failed to execute Ping command. Response code: " +
                res.Header.StatusCode);
        }
    }
}
