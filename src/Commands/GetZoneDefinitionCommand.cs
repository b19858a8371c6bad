/*
 * Fetches the definition of one zone by sending a read request through the CommandContext and
 * returning the zone from the reply. Any reply that is not a zone-definition body ends in a plain
 * Exception, even when its status is successful.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to retrieve the definition of a specific zone in a LEAP processor.
    /// </summary>
    public class GetZoneDefinitionCommand : ICommand<ZoneDefinition>
    {
        public GetZoneDefinitionCommand(int zoneId)
        {
            ZoneId = zoneId;
        }
        public int ZoneId { get; }

        public async Task<ZoneDefinition> ExecuteAsync(CommandContext context)
        {
            var message = ProtocolUtil.BuildZoneDefinitionReadRequest(ZoneId);
            var res = await context.SendJsonMessage(message);
            if (res is LeapMessage<ZoneDefinitionBody> zoneDefMessage)
                return zoneDefMessage.Body.Zone;

            throw new Exception("Invalid response for GetZoneDefinitionCommand");
        }
    }
}
