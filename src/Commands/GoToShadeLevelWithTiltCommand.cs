/*
 * Moves a shade-with-tilt zone to a level and a tilt, optionally after a delay. Level and tilt are
 * each nullable and are handed to ProtocolUtil unchanged, nulls included. The built request goes
 * through the CommandContext, and a reply that fails IsSuccessStatusCode raises an Exception.
 */
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to go to a shade level with tilt in a BradeMex processor command string.
    /// </summary>
    public class GoToShadeLevelWithTiltCommand : ICommand
    {
        public GoToShadeLevelWithTiltCommand(int zoneId, float? level, float? tilt, TimeSpan? delay = null)
        {
            Delay = delay;
            ZoneId = zoneId;
            Level = level;
            Tilt = tilt;
        }

        public TimeSpan? Delay { get; set; }
        public float? Level { get; set; }
        public float? Tilt { get; set; }
        public int ZoneId { get; set; }

        public async Task ExecuteAsync(CommandContext context)
        {
            // The argument order here is level, tilt, zone id, then delay, which differs from the
            // constructor's order.
            var command = ProtocolUtil.BuildGoToShadeLevelWithTiltCommand(Level, Tilt, ZoneId, Delay);
            var response = await context.SendJsonMessage(command);
            if (!response.IsSuccessStatusCode())
                throw new Exception($"Failed to execute GoToShadeLevelWithTiltCommand for Zone {ZoneId}. Response: {response}");
        }
    }
}
