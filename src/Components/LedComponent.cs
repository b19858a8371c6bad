/*
 * Tracks and controls one LED on the processor. Construction starts a background startup that
 * obtains a client tag and then subscribes to the LED's status, retrying until the subscription
 * succeeds or Cleanup cancels it. Incoming LED messages reach Accept, which stores the state and
 * raises LedStateChanged. GetLedState answers from that stored state, or reads it once from the
 * processor and stores it. The file also holds the event-argument types used by the LED, shade and
 * shade-with-tilt components.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Commands;
using BradeMex.NET.Models;
using Serilog;
using System;
using System.Threading.Tasks;
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Components
{
    /// <summary>
    /// Represents a component that is associated with a specific LED on a BradeMex processor.
    /// </summary>
    public class LedComponent : IComponent
    {
        private readonly ILogger _log = Log.ForContext<ZoneComponent>();

        /// <summary>
        /// Null until a state arrives through Accept or GetLedState. After that, GetLedState
        /// answers from it without asking the processor.
        /// </summary>
        private LEDState? _ledState;
        private BradeMexProcessor _processor;
        private readonly System.Threading.CancellationTokenSource _cts = new System.Threading.CancellationTokenSource();

        public LedComponent(int ledId, BradeMexProcessor processor)
        {
            LedId = ledId;
            _processor = processor;

            // Not awaited, so the constructor returns before TargetClientTag is set or the
            // subscription exists.
            Task.Run(Startup);
        }

        public event EventHandler<LedStateUpdatedEventArgs>? LedStateChanged;

        public int LedId { get; private set; }
        public string TargetClientTag { get; set; }

        public void Accept(LeapBaseMessage message)
        {
            if (message is not LeapMessage<LEDBody> ledMessageBody)
                return;

            _ledState = ledMessageBody.Body.LEDStatus.State;
            LedStateChanged?.Invoke(this, new LedStateUpdatedEventArgs(_ledState.Value));
        }

        public void Cleanup(BradeMexProcessor processor)
        {
            _cts.Cancel();
            // Cancel runs first so the startup loop stops retrying. The two calls that follow
            // block the caller until the processor has released the tag and unsubscribed from the
            // status path, for example /led/3/status when LedId is 3.
            _processor.ExecuteCommandAsync(new ReleaseClientTagCommand(TargetClientTag)).Wait();
            _processor.ExecuteCommandAsync(new UnsubscribeFromUrl($"/led/{LedId}/status")).Wait();
        }

        public async Task<LEDState> GetLedState()
        {
            if (_ledState.HasValue)
                return _ledState.Value;

            var body = await _processor.ExecuteCommandAsync(new ReadLEDStatusCommand(LedId));
            _ledState = body.LEDStatus.State;
            LedStateChanged?.Invoke(this, new LedStateUpdatedEventArgs(_ledState.Value));
            return _ledState.Value;
        }

        /// <summary>
        /// The stored state is not changed here; it changes when the processor's LED message comes
        /// back through Accept.
        /// </summary>
        public async Task UpdateLedState(LEDState state)
        {
            var command = new UpdateLedStateCommand(LedId, state);
            await _processor.ExecuteCommandAsync(command);
        }

        private async Task Startup()
        {
            TargetClientTag = await _processor.ExecuteCommandAsync(new ObtainClientTagCommand());
            while (!_cts.Token.IsCancellationRequested)
            {
                try
                {
                    await _processor.ExecuteCommandAsync(new SubscribeToLedStatusCommand(
                        TargetClientTag, LedId));
                    break;
                }
                catch (Exception ex)
                {
                    _log.Error(ex, "Error subscribing to button status for button {ButtonId}", LedId);
                }
            }
        }
    }

    public class LedStateUpdatedEventArgs : EventArgs
    {
        public LedStateUpdatedEventArgs(LEDState newState)
        {
            NewState = newState;
        }

        public LEDState NewState { get; private set; }
    }

    public class LevelChangedEventArgs : EventArgs
    {
        public LevelChangedEventArgs(int? level)
        {
            Level = level;
        }

        public int? Level { get; private set; }
    }

    public class LevelWithTiltChangedEventArgs : EventArgs
    {
        public LevelWithTiltChangedEventArgs(int? level, int? tilt)
        {
            Level = level;
            Tilt = tilt;
        }

        public int? Level { get; private set; }
        public int? Tilt { get; private set; }
    }
}
