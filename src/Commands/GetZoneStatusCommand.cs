/*
 * Fetches the current status of one zone through the CommandContext. ZoneComponent calls it when
 * no status has been stored from incoming messages. A reply that is not a zone body raises
 * InvalidOperationException; otherwise its ZoneStatus is returned as received.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to retrieve the status of a specific zone in a LEAP processor.
    /// </summary>
    public class GetZoneStatusCommand : ICommand<ZoneStatus>
    {
        public GetZoneStatusCommand(int zoneId)
        {
            ZoneId = zoneId;
        }
        public int ZoneId { get; private set; }

        public async Task<ZoneStatus> ExecuteAsync(CommandContext context)
        {
            var res = await context.SendJsonMessage(
                ProtocolUtil.BuildZoneStatusReadRequest(ZoneId));

            if (res is not LeapMessage<ZoneBody> zoneMessage)
                throw new InvalidOperationException("Unexpected response type");

            return zoneMessage.Body.ZoneStatus;
        }
    }
}
