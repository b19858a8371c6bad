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
        // Body and Command use nested initializers without new, which assign into existing
        // instances; both must be non-null after construction or this throws
        // NullReferenceException.
        var res = await context.SendJsonMessage<LeapMessage<CommandBody>>(new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = { Url = $"/zone/{ZoneId}/commandprocessor" },
            Body =
            {
                Command = { CommandType = CommandType.StopTilt }
            }
        });
        // A failure throws with the zone and status code only.
        if (!res.IsSuccessStatusCode())
            throw new Exception(
                $"Failed to execute StopTilt command for Zone {ZoneId}. Response code: {res.Header.StatusCode}");
    }
}
