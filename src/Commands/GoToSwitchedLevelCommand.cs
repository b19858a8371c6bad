/*
 * Switches one zone to a SwitchedLevel value by sending a request built by ProtocolUtil through
 * the CommandContext. SwitchableZoneComponent issues this command for its own zone. A reply that
 * fails IsSuccessStatusCode raises an Exception naming the zone, the level and the status code.
 */
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to set the switched level of a zone.
    /// </summary>
    public class GoToSwitchedLevelCommand : ICommand
    {
        public GoToSwitchedLevelCommand(int zoneId, SwitchedLevel level)
        {
            ZoneId = zoneId;
            Level = level;
        }

        public SwitchedLevel Level { get; set; }
        public int ZoneId { get; set; }

        public async Task ExecuteAsync(CommandContext context)
        {
            var res = await context.SendJsonMessage(
                ProtocolUtil.BuildGoToSwitchedLevelRequest(ZoneId, Level));
            if(!res.IsSuccessStatusCode())
                throw new Exception($"Failed to set switched level for zone {ZoneId} to {Level}. Status: {res.Header.StatusCode}");
        }
    }
}
