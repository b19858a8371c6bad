/*
 * Asks the processor to move one area to a scene. The scene reference and area id go into a
 * request built by ProtocolUtil, which is sent through the CommandContext. A reply that fails
 * IsSuccessStatusCode becomes an InvalidOperationException.
 */
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    public class AreaGoToSceneCommand : ICommand
    {
        public AreaGoToSceneCommand(string sceneHref, int areaId)
        {
            SceneHref = sceneHref;
            AreaId = areaId;
        }

        public int AreaId { get; }
        public string SceneHref { get; }

        public async Task ExecuteAsync(CommandContext context)
        {
            var message = ProtocolUtil.BuildAreaGoToSceneCommand(SceneHref, AreaId);
            var res = await context.SendJsonMessage(message);
            if (!res.IsSuccessStatusCode())
                throw new InvalidOperationException("Failed to execute AreaGoToSceneCommand. Status code: " + res.Header.StatusCode);
        }
    }
}
