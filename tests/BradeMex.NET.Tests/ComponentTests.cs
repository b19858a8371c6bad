/*
 * Drives each component type against a hub started for the test. Every test starts the hub,
 * connects a processor, registers a component and runs a command through TestHub.NextAsync. That
 * call takes a way to hook the component's event, the action that should raise it and, in some
 * tests, a filter on the event args. Once the event has come, the tests read values back,
 * sometimes through a second component for the same id. The last test checks that disposing the
 * processor ends its subscriptions and its connection at the hub, and that both stay ended.
 */
using BradeMex.NET.Bodies;
using BradeMex.NET.Components;
using BradeMex.NET.Models.Enums;
using Xunit;

namespace BradeMex.NET.Tests;

public class ComponentTests
{
    /// <summary>
    /// Registers the component and hands it back, so a test can create, register and name it in one
    /// statement.
    /// </summary>
    private static T Add<T>(BradeMexProcessor processor, T component) where T : IComponent
    {
        processor.AddComponent(component);
        return component;
    }

    [Fact]
    public async Task Dimmer_GoesToALevel_ReportsIt_AndReadsItsDefinition()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();
        var dimmer = Add(processor, new DimmableZoneComponent(1, processor));

        // The hub's layout is expected to hold zone 1 as a dimmer named Kitchen Lights. The level
        // is read back after its event, and the definition is read last.
        var changed = await TestHub.NextAsync<LevelChangedEventArgs>(h => dimmer.LevelChanged += (_, e) => h(e),
            () => dimmer.GoToDimmedLevelAsync(60));

        Assert.Equal(60, changed.Level);
        Assert.Equal(60, await dimmer.GetOrRequestLevelAsync());
        var definition = await dimmer.GetDefinition();
        Assert.Equal("Kitchen Lights", definition.Name);
        Assert.Equal(ControlType.Dimmed, definition.ControlType);
    }

    [Fact]
    public async Task Switch_TurnsOnAndOff()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();
        var light = Add(processor, new SwitchableZoneComponent(2, processor));

        // Goes On first, then Off. The filter on the level makes each step wait for its own event
        // rather than for an earlier one.
        foreach (var (level, on) in new[] { (SwitchedLevel.On, true), (SwitchedLevel.Off, false) })
        {
            var changed = await TestHub.NextAsync<SwitchedLevelChangedEventArgs>(h => light.LevelChanged += (_, e) => h(e),
                () => light.GoToSwitchedLevelAsync(level), e => e.Level == level);
            Assert.Equal(level, changed.Level);
            Assert.Equal(on, await light.GetOrRequestLevelAsync());
        }
    }

    [Fact]
    public async Task Shade_GoesToLevels_RaisesLowersAndStops()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();
        var shade = Add(processor, new ShadeComponent(3, processor));
        var levels = new List<int?>();
        // Records every level event in arrival order, under a lock because the handler and the
        // test may run on different threads.
        shade.LevelChanged += (_, e) => { lock (levels) levels.Add(e.Level); };

        async Task Expect(Func<Task> action, int level) =>
            await TestHub.NextAsync<LevelChangedEventArgs>(h => shade.LevelChanged += (_, e) => h(e), action, e => e.Level == level);

        await Expect(() => shade.GoToShadeLevel(30), 30);
        await Expect(() => shade.GoToShadeLevel(55, TimeSpan.FromSeconds(2)), 55);
        await Expect(shade.RaiseShade, 100);
        await Expect(shade.LowerShade, 0);
        // A stop leaves the level at 0, so the final read still gives 0. Any event the stop brings
        // lands after the first four entries, which are all that Take(4) compares.
        await shade.StopShade();

        Assert.Equal(0, await shade.GetOrRequestLevelAsync());
        Assert.Equal([30, 55, 100, 0], levels.Take(4));
    }

    [Fact]
    public async Task ShadeWithTilt_GoesToLevelAndTilt_AndStops()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();
        var blind = Add(processor, new ShadeWithTiltComponent(4, processor));

        var changed = await TestHub.NextAsync<LevelWithTiltChangedEventArgs>(h => blind.LevelChanged += (_, e) => h(e),
            () => blind.GoToShadeLevelWithTilt(40, 70));
        Assert.Equal((40, 70), (changed.Level, changed.Tilt));

        await blind.StopShade();
        // Stops change neither value, so the event that StopTilt brings still reports level 40 and
        // tilt 70.
        var afterStop = await TestHub.NextAsync<LevelWithTiltChangedEventArgs>(h => blind.LevelChanged += (_, e) => h(e),
            blind.StopTilt);
        Assert.Equal((40, 70), (afterStop.Level, afterStop.Tilt));
        Assert.Equal(40, await blind.GetOrRequestLevelAsync());
    }

    [Fact]
    public async Task Area_GoesToALevelAndAScene_AndReportsBoth()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();
        var area = Add(processor, new AreaComponent(1, processor));

        var leveled = await TestHub.NextAsync<AreaStatus>(h => area.AreaStatusChanged += (_, e) => h(e),
            () => area.GoToGroupLightingLevelAsync(new GroupLightingLevelParameters { Level = 80 }), s => s?.Level == 80);
        Assert.Equal("/area/1/status", leveled.href);
        await area.GoToSceneAsync("/scene/3");
        // Parameters without a level leave the level as it is.
        await area.GoToGroupLightingLevelAsync(new GroupLightingLevelParameters { FadeTime = "00:00:02" });

        // Never added to the processor, so the level and scene it reports show what the hub kept
        // from the earlier commands.
        var fresh = new AreaComponent(1, processor);
        var status = await fresh.GetOrRequestAreaStatusAsync();
        Assert.Equal((ushort)80, status.Level);
        Assert.Equal("/scene/3", status.GetCurrentSceneHref());
        Assert.Equal(80, await fresh.GetOrRequestDimmedLevelAsync());
        Assert.Equal("/scene/3", (await area.GetOrRequestAreaStatusAsync()).GetCurrentSceneHref());
    }

    [Fact]
    public async Task Button_Trigger_ReachesTheHub_AndItsEventsComeBack()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();
        var button = Add(processor, new ButtonComponent(101, processor));
        // Waits until the hub counts three subscriptions, so the button's event subscription
        // exists before the trigger. The hub sends button events only to connections subscribed to
        // them.
        await TestHub.WaitForSubscriptionsAsync(hub, 3);
        var presses = new List<ButtonEventFeedback>();

        // PressAndRelease gives a Press event and then a Release. The filter waits for the
        // Release, and by then both have been recorded in order.
        await TestHub.NextAsync<ButtonPressedEventArgs>(h => button.ButtonPressed += (_, e) => { presses.Add(e.PressType); h(e); },
            () => button.TriggerButton(ButtonEventState.PressAndRelease), e => e.PressType == ButtonEventFeedback.Release);

        Assert.Equal([ButtonEventFeedback.Press, ButtonEventFeedback.Release], presses);
    }

    [Fact]
    public async Task Led_UpdatesItsState_AndReportsIt()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();
        var led = Add(processor, new LedComponent(201, processor));
        // As in the button test, the trigger waits until the hub holds the subscriptions, or the
        // LED event could go unsent.
        await TestHub.WaitForSubscriptionsAsync(hub, 3);

        var changed = await TestHub.NextAsync<LedStateUpdatedEventArgs>(h => led.LedStateChanged += (_, e) => h(e),
            () => led.UpdateLedState(LEDState.On), e => e.NewState == LEDState.On);

        Assert.Equal(LEDState.On, changed.NewState);
        Assert.Equal(LEDState.On, await led.GetLedState());
        // A second component for the same LED reads the state afresh, which shows that the hub
        // stored On.
        Assert.Equal(LEDState.On, await new LedComponent(201, processor).GetLedState());
    }

    [Fact]
    public async Task Dispose_EndsEverySubscription_AndTheConnection_ForGood()
    {
        // Captures log messages, so the test can check at the end that neither a ping nor disposal
        // logged a failure.
        using var log = new LogCapture();
        await using var hub = TestHub.Start();
        // With a certificate, a connection made again after disposal would count as a client at once.
        var processor = await TestHub.ConnectAsync(BradeMexOptions.CreateWithClientCertificateAuth(TestHub.Host, await TestHub.PairAsync()));
        processor.AddComponent(new DimmableZoneComponent(1, processor));
        processor.AddComponent(new ButtonComponent(101, processor));
        processor.AddComponent(new LedComponent(201, processor));
        await TestHub.WaitForSubscriptionsAsync(hub, 4);

        await processor.DisposeAsync();

        // Checked straight after disposal: by then the hub has already dropped every subscription
        // of this processor.
        Assert.Equal(0, hub.SubscriptionCount);
        // Past the client's 5 s reconnect delay and the processor's first ping.
        await Task.Delay(TimeSpan.FromSeconds(6));
        Assert.Equal(0, hub.ClientCount);
        Assert.DoesNotContain(log.Messages, m => m.StartsWith("Ping command failed") || m.StartsWith("Error during disposal"));
    }
}
