using System;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;


namespace BradeMex.NET.Commands
{
    /// <summary>
    ///     Command to raise a shade.
    /// </summary>
    public class RaiseShadeCommand : ICommand
    {
        /// <summary>
        ///     Command to raise a shade.
        /// </summary>
        /// <param name="zoneId">The shade id.</param>
        public RaiseShadeCommand(int zoneId)
        {
            ZoneId = zoneId;
        }

        /// <summary>
        /// Settable after construction; the zone is read only when ExecuteAsync builds the request,
        /// so a change before execution raises the new zone.
        /// </summary>
        public int ZoneId { get; set; }

        public async Task ExecuteAsync(CommandContext context)
        {
            var command = ProtocolUtil.BuildRaiseShadeCommand(ZoneId);
            var response = await context.SendJsonMessage<LeapBaseMessage>(command);
            // Any non-success status throws a plain Exception whose text embeds the response
            // through its ToString.
            if (!response.IsSuccessStatusCode())
                throw new Exception($"Failed to execute RaiseShadeCommand for Zone {ZoneId}. Response: {response}");
        }
    }
}
