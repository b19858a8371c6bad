/*
 * Sends a request that sets one zone to a dimmed level. A reply that fails IsSuccessStatusCode
 * becomes an Exception naming the zone, the level and the status code.
 */
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to set the dimmed level of a light.
    /// </summary>
    public class GoToDimmedLevelCommand : ICommand
    {
        public GoToDimmedLevelCommand(int zoneId, int level)
        {
            ZoneId = zoneId;
            Level = level;
        }

        public int Level { get; set; }
        public int ZoneId { get; set; }

        public async Task ExecuteAsync(CommandContext context)
        {
            // Level is cast to ushort without a range check, so -1 is sent as 65535.
            var res = await context.SendJsonMessage(
                ProtocolUtil.BuildGoToDimmedLevelRequest(ZoneId, (ushort)Level));

            if (!res.IsSuccessStatusCode())
                throw new Exception($"Failed to set dimmed level for zone {ZoneId} to {Level}. Status: {res.Header.StatusCode}");
        }
    }
}
