/*
 * Passes a caller-built message through the context unchanged and returns the reply as it is. No
 * status check is made, so callers must test for success themselves.
 */
using BradeMex.NET.Models;
using Serilog;

namespace BradeMex.NET.Commands
{
    public class SendCustomMessageCommand : ICommand<LeapBaseMessage>
    {
        private LeapBaseMessage Message { get; }

        public SendCustomMessageCommand(LeapBaseMessage message)
        {
            Message = message;
        }

        public async Task<LeapBaseMessage> ExecuteAsync(CommandContext context)
        {
            return await context.SendJsonMessage<LeapBaseMessage>(Message);
        }
    }
}
