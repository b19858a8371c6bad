using BradeMex.NET.Helpers;
using BradeMex.NET.Models;

namespace BradeMex.NET.Commands
{
    /// <summary>
    ///     Subscribe to all zone change events.
    /// </summary>
    public class SubscribeToAllZonesCommand : ICommand
    {
        /// <summary>
        /// Sent with the request so that later change events can be matched to this subscription.
        /// </summary>
        public string ClientTag { get; }

        /// <summary>
        ///     Subscribe to all zone change events.
        /// </summary>
        /// <param name="clientTag"></param>
        public SubscribeToAllZonesCommand(string clientTag)
        {
            ClientTag = clientTag;
        }


        public async Task ExecuteAsync(CommandContext context)
        {
            // The request goes out under ClientTag; a failed subscribe throws without the status
            // code.
            var res = await context.SendJsonMessage<LeapBaseMessage>(ProtocolUtil.BuildAllZoneSubscribe(), ClientTag);

            if (!res.IsSuccessStatusCode())
                throw new Exception("Failed to subscribe to all zones.");
        }
    }
}
