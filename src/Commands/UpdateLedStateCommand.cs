/*
 * Asks the protocol helper for an LED update request with the given LED ID and target state, sends
 * it, and throws on a non-success reply.
 */
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;


namespace BradeMex.NET.Commands
{
    /// <summary>
    ///     Command to update the state of an LED.
    /// </summary>
    public class UpdateLedStateCommand : ICommand
    {
        /// <summary>
        /// LEDState.Unknown is 0, so passing default(LEDState) hands Unknown to the request builder
        /// as the target state.
        /// </summary>
        public UpdateLedStateCommand(int ledId, LEDState state)
        {
            LedId = ledId;
            State = state;
        }

        public int LedId { get; set; }
        public LEDState State { get; set; }

        public async Task ExecuteAsync(CommandContext context)
        {
            var res = await context.SendJsonMessage<LeapBaseMessage>(
                ProtocolUtil.BuildUpdateLedStateCommand(LedId, State));

            if (!res.IsSuccessStatusCode())
                throw new Exception("Failed to update LED state.");
        }
    }
}
