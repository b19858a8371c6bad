using BradeMex.NET.Helpers;
using BradeMex.NET.Models;

namespace BradeMex.NET.Commands
{
    /// <summary>
    ///     Subscribe to led status change events.
    /// </summary>
    public class SubscribeToLedStatusCommand : ICommand
    {
        /// <summary>
        ///     Subscribe to led status change events.
        /// </summary>
        /// <param name="clientTag"></param>
        /// <param name="ledId"></param>
        public SubscribeToLedStatusCommand(string clientTag, int ledId)
        {
            ClientTag = clientTag;
            LedId = ledId;
        }

        public string ClientTag { get; }
        public int LedId { get; }

        public async Task ExecuteAsync(CommandContext context)
        {
            // LedId is cast to uint in the default unchecked context, so a negative id wraps, e.g.
            // -1 becomes 4294967295, instead of throwing.
            var res = await context.SendJsonMessage<LeapBaseMessage>(
                ProtocolUtil.BuildLedSubscribeRequest((uint)LedId),
                ClientTag);

            // A failure throws without the status code.
            if (!res.IsSuccessStatusCode())
                throw new Exception("Failed to subscribe to led.");
        }
    }
}
