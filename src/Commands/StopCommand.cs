/*
 * Sends a Stop command to one zone's command processor as a create request, and throws with the
 * returned status code when the reply is not successful.
 */
using BradeMex.NET.Models;
using BradeMex.NET.Bodies;
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Commands;

/// <summary>
/// Sends stop command to a specified zone.
/// </summary>
/// <param name="zoneId">The zone ID</param>
public class StopCommand(int zoneId) : ICommand
{
    public int ZoneId { get; } = zoneId;

    public async Task ExecuteAsync(CommandContext context)
    {
        // The URL comes from the zone ID, so zone 5 targets /zone/5/commandprocessor. The command
        // type sits under Body.Command.
        var message = new LeapMessage<CommandBody>
        {
            CommuniqueType = CommuniqueType.CreateRequest,
            Header = { Url = $"/zone/{ZoneId}/commandprocessor" },
            Body = new CommandBody
            {
                Command = new LeapCommand
                {
                    CommandType = CommandType.Stop
                }
            }
        };
        // The reply is read as the same typed message as the request, so its header status can be
        // checked below.
        var response = await context.SendJsonMessage<LeapMessage<CommandBody>>(message);

        if (!response.IsSuccessStatusCode())
            throw new Exception(
                $"Failed to execute Stop command for Zone {ZoneId}. Response code: {response.Header.StatusCode}");
    }
}
