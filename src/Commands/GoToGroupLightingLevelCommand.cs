/*
 * Sends one area's group lighting parameters to the processor in a single request built by
 * ProtocolUtil. The parameters object is handed to ProtocolUtil as given, with no checks here. A
 * reply that fails IsSuccessStatusCode raises an Exception carrying the area id and the status
 * code.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to set the group lighting level for area.
    /// </summary>
    public class GoToGroupLightingLevelCommand : ICommand
    {
        public GoToGroupLightingLevelCommand(int areaId, GroupLightingLevelParameters parameters)
        {
            AreaId = areaId;
            Parameters = parameters;
        }

        public int AreaId { get; }
        public GroupLightingLevelParameters Parameters { get; }

        public async Task ExecuteAsync(CommandContext context)
        {
            var res = await context.SendJsonMessage(
                ProtocolUtil.BuildGoToGroupLightingLevelRequest(AreaId, Parameters));

            if (!res.IsSuccessStatusCode())
                throw new Exception($"Failed to execute GoToGroupLightingLevelCommand for Area {AreaId}. Status Code: {res.Header.StatusCode}");
        }
    }
}
