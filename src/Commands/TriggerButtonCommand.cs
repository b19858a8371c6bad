/*
 * Builds a button-trigger request from a button ID and an event state, sends it through the
 * context and throws when the reply is not successful.
 */
using System;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using Serilog;


namespace BradeMex.NET.Commands
{
    /// <summary>
    ///     Command to trigger a button.
    /// </summary>
    public class TriggerButtonCommand : ICommand
    {
        /// <summary>
        /// Both properties are settable, so the request uses the values present when ExecuteAsync
        /// runs, not necessarily those passed here.
        /// </summary>
        public TriggerButtonCommand(int buttonId, ButtonEventState eventState)
        {
            ButtonId = buttonId;
            EventState = eventState;
        }

        public int ButtonId { get; set; }
        public ButtonEventState EventState { get; set; }

        public async Task ExecuteAsync(CommandContext context)
        {
            var command = ProtocolUtil.BuildTriggerButtonCommand(ButtonId, EventState);
            var response = await context.SendJsonMessage<LeapBaseMessage>(command);
            if (!response.IsSuccessStatusCode()) throw new Exception("Failed to trigger button event.");
        }
    }
}
