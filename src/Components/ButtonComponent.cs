/*
 * Wraps one button. On construction it obtains a client tag and subscribes to the button's status
 * events in the background. Each button status message passed to Accept raises ButtonPressed.
 * Commands go out through the processor, and Cleanup releases the tag and unsubscribes.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Commands;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using Serilog;

namespace BradeMex.NET.Components;

public class ButtonComponent : IComponent
{
    private readonly ILogger _log = Log.ForContext<ZoneComponent>();
    private BradeMexProcessor _processor;
    private CancellationTokenSource _cts = new CancellationTokenSource();



    public ButtonComponent(int buttonId, BradeMexProcessor processor)
    {
        ButtonId = buttonId;
        _processor = processor;

        // Startup runs on the thread pool without being awaited, so TargetClientTag stays null
        // until the tag request completes.
        Task.Run(Startup);
    }

    public event EventHandler<ButtonPressedEventArgs>? ButtonPressed;
    public int ButtonId { get; private set; }
    public string TargetClientTag { get; set; }

    public void Accept(LeapBaseMessage message)
    {
        switch (message)
        {
            case LeapMessage<ButtonStatusBody> buttonStatusMessage:
                // The press type comes from the message body, while ButtonId is this component's
                // own; the message's ids are not checked.
                ButtonPressed?.Invoke(this,
                    new ButtonPressedEventArgs(ButtonId, buttonStatusMessage.Body.ButtonStatus.ButtonEvent.EventType));
                break;
        }
    }

    public void Cleanup(BradeMexProcessor processor)
    {
        // The retry loop is cancelled first, so that it stops even if releasing the tag or
        // unsubscribing fails; then this blocks until both are done.
        _cts.Cancel();
        _processor.ExecuteCommandAsync(new ReleaseClientTagCommand(TargetClientTag)).Wait();
        _processor.ExecuteCommandAsync(new UnsubscribeFromUrl($"/button/{ButtonId}/status/event")).Wait();
    }

    public async Task TriggerButton(ButtonEventState pressType)
    {
        var command = new TriggerButtonCommand(ButtonId, pressType);
        await _processor.ExecuteCommandAsync(command);
    }

    private async Task Startup()
    {
        // The tag is requested once, outside the retry loop; if that request throws, Startup ends
        // and no subscription is made.
        TargetClientTag = await _processor.ExecuteCommandAsync(new ObtainClientTagCommand());
        while (!_cts.Token.IsCancellationRequested)
        {
            try
            {
                await _processor.ExecuteCommandAsync(new SubscribeToButtonStatusCommand(TargetClientTag, ButtonId));
            }
            catch (Exception e)
            {
                _log.Error(e, "Error subscribing to button status for button {ButtonId}", ButtonId);
                // A failed subscription is retried at once, with no wait, until one succeeds or
                // Cleanup cancels the token.
                continue;
            }

            break;
        }
    }
}

public class ButtonPressedEventArgs : EventArgs
{
    public ButtonPressedEventArgs(int buttonId, ButtonEventFeedback pressType)
    {
        ButtonId = buttonId;
        PressType = pressType;
    }

    public int ButtonId { get; private set; }
    public ButtonEventFeedback PressType { get; private set; }
}
