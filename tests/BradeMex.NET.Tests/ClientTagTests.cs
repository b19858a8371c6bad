/*
 * Checks through the obtain and release tag commands that client tags stay unique: a released tag
 * never comes back, 2000 requests from pool threads all get distinct tags, and releasing a fixed
 * subscriber tag or an unknown one leaves later requests working.
 */
using System.Threading.Channels;
using BradeMex.NET.Commands;
using BradeMex.NET.Models;
using BradeMex.NET.Transport;
using Xunit;

namespace BradeMex.NET.Tests;

public class ClientTagTests
{
    /// <summary>
    /// Each test builds its own ClientTagManager, so no tags carry over from one test to another.
    /// </summary>
    private static CommandContext NewContext() =>
        new(new BelridorTcpClient("127.0.0.1", 8081), Channel.CreateUnbounded<LeapBaseMessage>().Reader, new ClientTagManager());

    [Fact]
    public async Task NoTagIsHandedOutTwice_EvenAfterItsRelease_OrFromSeveralThreads()
    {
        var context = NewContext();
        var subscriptionTag = await new ObtainClientTagCommand().ExecuteAsync(context);
        // SendJsonMessage releases a subscription's tag as soon as the subscribe reply arrives.
        await new ReleaseClientTagCommand(subscriptionTag).ExecuteAsync(context);

        var tags = await Task.WhenAll(Enumerable.Range(0, 2000)
            .Select(_ => Task.Run(() => new ObtainClientTagCommand().ExecuteAsync(context))));

        Assert.DoesNotContain(subscriptionTag, tags);
        Assert.Equal(tags.Length, tags.Distinct().Count());
    }

    [Fact]
    public async Task ReleasingATagItNeverGaveOut_IsHarmless()
    {
        var context = NewContext();
        await new ReleaseClientTagCommand(BradeMexProcessor.ZoneSubscriberClientTag).ExecuteAsync(context);
        await new ReleaseClientTagCommand("no-such-tag").ExecuteAsync(context);

        var tag = await new ObtainClientTagCommand().ExecuteAsync(context);
        Assert.False(string.IsNullOrEmpty(tag));
        Assert.NotEqual(BradeMexProcessor.ZoneSubscriberClientTag, tag);
    }
}
