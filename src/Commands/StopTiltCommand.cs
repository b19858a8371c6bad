using BradeMex.NET.Models;
using BradeMex.NET.Bodies;
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Commands;

/// <summary>
/// Sends stop tilt command to a specified zone.
/// </summary>
/// <param name="zoneId">The zone ID</param>
public class StopTiltCommand(int zoneId) : ICommand
{
    public int ZoneId { get; } = zoneId;

    public async Task ExecuteAsync(CommandContext context)
    {
        // The body is created here, as in StopCommand: LeapMessage's constructor leaves it null.
        var res = await context.SendJsonMessage<LeapMessage<CommandBody>>(new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = { Url = $"/zone/{ZoneId}/commandprocessor" },
            Body = new CommandBody
            {
                Command = new LeapCommand { CommandType = CommandType.StopTilt }
            }
        });
        // A failure throws with the zone and status code only.
        if (!res.IsSuccessStatusCode())
            throw new Exception(
                $"Failed to execute StopTilt command for Zone {ZoneId}. Response code: {res.Header.StatusCode}");
    }
}
