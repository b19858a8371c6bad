using System.Collections.Concurrent;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using BelridorHub;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;

// The hub stand-in listens on the library's fixed ports, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BradeMex.NET.Tests;

internal static class TestHub
{
    public const string Host = "127.0.0.1";

    public static Layout DefaultLayout() => Layout.Load(Path.Combine(AppContext.BaseDirectory, "layout.json"));

    public static Hub Start(Layout? layout = null)
    {
        var hub = new Hub(layout ?? DefaultLayout());
        hub.Start();
        return hub;
    }

    public static async Task<BradeMexProcessor> ConnectAsync(BradeMexOptions? options = null)
    {
        var layout = DefaultLayout();
        var processor = new BradeMexProcessor(options ?? BradeMexOptions.CreateWithUsernamePasswordAuth(Host, layout.UserName, layout.Password));
        await processor.ReadyTcs.Task.WaitAsync(TimeSpan.FromSeconds(10));
        return processor;
    }

    /// <summary>Pairs with the hub and loads the certificate that pairing wrote.</summary>
    public static async Task<X509Certificate2> PairAsync()
    {
        var pfx = Path.Combine(Path.GetTempPath(), $"paired-{Guid.NewGuid()}.pfx");
        await LapPairingHelper.PairAndGeneratePfxFile(Host, pfx);
        try { return X509CertificateLoader.LoadPkcs12FromFile(pfx, null); }
        finally { File.Delete(pfx); }
    }

    /// <summary>Waits until the hub holds the given number of subscriptions.</summary>
    public static async Task WaitForSubscriptionsAsync(Hub hub, int count)
    {
        for (var tries = 0; hub.SubscriptionCount != count; tries++)
        {
            Assert.True(tries < 100, $"The hub holds {hub.SubscriptionCount} subscriptions, not {count}.");
            await Task.Delay(50);
        }
    }

    /// <summary>
    /// Watches a processor that the hub refuses from its first "Login failed" over one 5 s reconnect pause: it tries
    /// once more, never holds more than one connection open, closes the refused one, and holds none once disposed.
    /// </summary>
    public static async Task AssertRefusedClientRetriesAloneUntilDisposedAsync(Hub hub, BradeMexProcessor processor, LogCapture log)
    {
        int Failures() => log.Messages.Count(m => m.StartsWith("Login failed"));
        for (var tries = 0; Failures() == 0; tries++)
        {
            Assert.True(tries < 100, "The hub did not refuse the processor.");
            await Task.Delay(50);
        }

        var mostOpen = 0;
        for (var watch = Stopwatch.StartNew(); watch.Elapsed < TimeSpan.FromSeconds(6.5); await Task.Delay(20))
            mostOpen = Math.Max(mostOpen, hub.ClientCount);
        Assert.InRange(mostOpen, 0, 1);
        Assert.Equal(2, Failures());
        Assert.Equal(0, hub.ClientCount);

        await processor.DisposeAsync();
        await Task.Delay(TimeSpan.FromSeconds(1));
        Assert.Equal(0, hub.ClientCount);
    }

    /// <summary>Waits for the first value that an event hands to report.</summary>
    public static async Task<T> NextAsync<T>(Action<Action<T>> subscribe, Func<Task> action, Func<T, bool>? where = null)
    {
        var seen = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        subscribe(value => { if (where == null || where(value)) seen.TrySetResult(value); });
        await action();
        return await seen.Task.WaitAsync(TimeSpan.FromSeconds(5));
    }
}

/// <summary>Collects the library's log messages while a test runs.</summary>
internal sealed class LogCapture : ILogEventSink, IDisposable
{
    private readonly ConcurrentQueue<string> _messages = new();

    public LogCapture() =>
        Log.Logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.Sink(this).CreateLogger();

    public IEnumerable<string> Messages => _messages;

    public void Emit(LogEvent logEvent) => _messages.Enqueue(logEvent.RenderMessage());

    public void Dispose() => Log.Logger = Logger.None;
}
