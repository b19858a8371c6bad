/*
 * Moves one shade zone to a level, optionally after a delay. The request is built by ProtocolUtil
 * and sent through the CommandContext. A reply that fails IsSuccessStatusCode turns into an
 * Exception that includes the reply object.
 */
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to move a shade to a level.
    /// </summary>
    public class GoToShadeLevelCommand : ICommand
    {
        public GoToShadeLevelCommand(int zoneId, float level, TimeSpan? delay = null)
        {
            Delay = delay;
            ZoneId = zoneId;
            Level = level;
        }

        public TimeSpan? Delay { get; set; }
        public float Level { get; set; }
        public int ZoneId { get; set; }

        public async Task ExecuteAsync(CommandContext context)
        {
            // ProtocolUtil takes the level before the zone id, which is the reverse of this
            // constructor's order.
            var command = ProtocolUtil.BuildGoToShadeLevelCommand(Level, ZoneId, Delay);
            var response = await context.SendJsonMessage(command);
            if (!response.IsSuccessStatusCode())
                throw new Exception($"Failed to execute GoToShadeLevelCommand for Zone {ZoneId}. Response: {response}");
        }
    }
}
