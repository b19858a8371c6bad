using BradeMex.NET.Models;

namespace BradeMex.NET.Components
{
    /// <summary>
    /// Component Interface
    /// </summary>
    public interface IComponent
    {
        /// <summary>
        /// An optional client tag for this component. This will look for commands or subscriptions matching this client tag.
        /// If null, any incoming events will be sent to this component
        /// </summary>
        public string TargetClientTag { get; set; }

        /// <summary>
        /// Occurs when a new message arrives from the BradeMexProcessor and this component accepts the message.
        /// </summary>
        /// <param name="message">Incoming message</param>
        public void Accept(LeapBaseMessage message);

        /// <summary>
        /// Called by the BradeMexProcessor when the connection is closed.
        /// Performs cleanup tasks and/or unpacks queued messages.
        /// </summary>
        /// <param name="processor">The calling BradeMexProcessor.</param>
        public void Cleanup(BradeMexProcessor processor);
    }
}
