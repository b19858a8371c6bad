/*
 * Reads the current status of one area. The id is narrowed to ushort for the request, and the
 * request is sent and its reply awaited through the CommandContext. Only an area-body reply is
 * accepted, and its AreaStatus is returned.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using System;
using System.Threading.Tasks;

namespace BradeMex.NET.Commands
{
    /// <summary>
    /// Represents a command to retrieve the status of a specific area in a LEAP processor.
    /// </summary>
    public class GetAreaStatusCommand : ICommand<AreaStatus>
    {
        public GetAreaStatusCommand(int areaId)
        {
            AreaId = areaId;
        }

        public int AreaId { get; private set; }

        public async Task<AreaStatus> ExecuteAsync(CommandContext context)
        {
            // The ushort cast wraps ids above 65535, so 70000 is sent as 4464.
            var res = await context.SendJsonMessage(
                ProtocolUtil.BuildAreaStatusReadRequest((ushort)AreaId));

            if (res is not LeapMessage<AreaBody> areaMessage)
                throw new InvalidOperationException("Unexpected response type");

            return areaMessage.Body.AreaStatus;
        }
    }
}
