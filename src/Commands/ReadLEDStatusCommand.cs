/*
 * Requests one LED's status through the context and returns the typed body of the reply.
 */
using System;
using BradeMex.NET.Bodies;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;

namespace BradeMex.NET.Commands
{
    /// <summary>
    ///     Command to read the LED status of a specific ID
    /// </summary>
    public class ReadLEDStatusCommand : ICommand<LEDBody>
    {
        private int LedId;

        public ReadLEDStatusCommand(int ledId)
        {
            LedId = ledId;
        }

        public async Task<LEDBody> ExecuteAsync(CommandContext context)
        {
            var res = await context
                .SendJsonMessage<LeapBaseMessage>(ProtocolUtil.BuildLedStatusRequest(LedId))
                .ConfigureAwait(false);
            // The send is typed to the base message, so the body is reachable only when the
            // returned object really is a LeapMessage<LEDBody>. Any other object throws, and no
            // status code is checked.
            if (res is LeapMessage<LEDBody> leapMessage) return leapMessage.Body;
            throw new InvalidOperationException("Unexpected response type");
        }
    }
}
