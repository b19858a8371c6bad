/*
 * Runs the processor against a locally started hub and checks its connection lifecycle: login and
 * subscription, reconnecting after the hub drops the link, retrying quietly when credentials or a
 * certificate are refused, pairing, and command round trips. Each test starts its own hub and
 * disposes it before the next. A processor begins connecting as soon as it is constructed, so
 * tests wait on its ReadyTcs or Ready event instead of calling a connect method. The TestHub
 * helpers supply the default credentials, the pairing flow and a shared check for refused clients.
 */
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BradeMex.NET.Bodies;
using BradeMex.NET.Commands;
using BradeMex.NET.Models;
using BradeMex.NET.Models.Enums;
using BelridorHub;
using Xunit;

namespace BradeMex.NET.Tests;

public class ConnectionTests
{
    [Fact]
    public async Task Login_SubscribesToZonesAndAreas_AndRaisesReady()
    {
        // The hub is listening before the processor exists, so the processor's first connection
        // attempt can succeed.
        await using var hub = TestHub.Start();
        var layout = TestHub.DefaultLayout();
        var processor = new BradeMexProcessor(BradeMexOptions.CreateWithUsernamePasswordAuth(TestHub.Host, layout.UserName, layout.Password));
        // TrySetResult ignores later Ready raises, so a second login cannot fault the test.
        var ready = new TaskCompletionSource();
        processor.Ready += (_, _) => ready.TrySetResult();
        // This is declared after the hub, so it is disposed first while the hub is still up.
        await using var _ = processor;

        // Both the event and ReadyTcs must complete, and the 10 s limit turns a hang into a
        // TimeoutException.
        await Task.WhenAll(ready.Task, processor.ReadyTcs.Task).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal(2, hub.SubscriptionCount);
    }

    [Fact]
    public async Task HubClosingTheConnection_ClosesTheClientSide_AndTheClientLogsInAgain()
    {
        // There is no using declaration because this variable is replaced by a second hub, and the
        // finally block disposes whichever hub is current.
        var hub = TestHub.Start();
        BradeMexProcessor? processor = null;
        try
        {
            // ConnectAsync returns after the first Ready, so the handler below only sees the Ready
            // from logging in again.
            processor = await TestHub.ConnectAsync();
            var readyAgain = new TaskCompletionSource();
            processor.Ready += (_, _) => readyAgain.TrySetResult();

            await hub.DisposeAsync();
            await Task.Delay(TimeSpan.FromSeconds(1));
            // CloseWait means the peer has closed but the local socket has not, so a match here is
            // a client that kept its side open after the hub went away.
            Assert.DoesNotContain(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(),
                c => c.RemoteEndPoint.Port == Hub.LeapPort && c.State == TcpState.CloseWait);

            // The new hub listens on the same ports, which is the target of the client's
            // reconnect.
            hub = TestHub.Start();
            await readyAgain.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // A count of exactly one rules out a leftover second connection from the reconnect.
            Assert.Equal(1, hub.ClientCount);
        }
        finally
        {
            // The processor goes first, so that its disposal still reaches the hub.
            if (processor != null)
                await processor.DisposeAsync();
            await hub.DisposeAsync();
        }
    }

    [Fact]
    public async Task WrongPassword_NeverComesReady_RetriesOnOneConnection_UntilDisposed()
    {
        // This is created before the processor so that the first "Login failed" message is
        // captured.
        using var log = new LogCapture();
        await using var hub = TestHub.Start();
        var processor = new BradeMexProcessor(BradeMexOptions.CreateWithUsernamePasswordAuth(TestHub.Host, "admin", "wrong"));
        var ready = false;
        processor.Ready += (_, _) => ready = true;

        // The helper disposes the processor itself, which is why the processor has no using
        // declaration.
        await TestHub.AssertRefusedClientRetriesAloneUntilDisposedAsync(hub, processor, log);

        Assert.False(ready);
        Assert.False(processor.ReadyTcs.Task.IsCompleted);
    }

    [Fact]
    public async Task Pairing_WritesAPfx_WithTheHubSignedCertificateAndItsKey()
    {
        await using var hub = TestHub.Start();

        // PairAsync deletes the PFX after loading it, so nothing is left in the temp folder.
        var certificate = await TestHub.PairAsync();

        Assert.True(certificate.HasPrivateKey);
        Assert.Equal("CN=Hub stand-in CA", certificate.Issuer);
    }

    [Fact]
    public async Task PairedCertificate_ReachesReadyWithoutLogin_UnlikeAForeignOne()
    {
        await using var hub = TestHub.Start();
        var certificate = await TestHub.PairAsync();

        // The block disposes the paired processor before the refused one starts, so the helper's
        // client counts begin at zero.
        await using (var processor = await TestHub.ConnectAsync(BradeMexOptions.CreateWithClientCertificateAuth(TestHub.Host, certificate)))
            Assert.Equal(1, hub.ClientCount);

        using var log = new LogCapture();
        // The certificate is self-signed and valid from a day ago to a day ahead, so it is current
        // but not issued by the hub.
        var foreign = new CertificateRequest("CN=foreign", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        var refused = new BradeMexProcessor(BradeMexOptions.CreateWithClientCertificateAuth(TestHub.Host, foreign));
        await TestHub.AssertRefusedClientRetriesAloneUntilDisposedAsync(hub, refused, log);
        Assert.False(refused.ReadyTcs.Task.IsCompleted);
    }

    [Fact]
    public async Task Pairing_WithoutThePairingButtonPressed_IsRefused()
    {
        var layout = TestHub.DefaultLayout();
        layout.PairingButtonPressed = false;
        await using var hub = TestHub.Start(layout);
        var pfx = Path.Combine(Path.GetTempPath(), $"refused-{Guid.NewGuid()}.pfx");

        // The comparison is by exact type, so a subclass of Exception would fail this assertion.
        var error = await Assert.ThrowsAsync<Exception>(() => LapPairingHelper.PairAndGeneratePfxFile(TestHub.Host, pfx));

        Assert.Equal("Pairing failed: PhysicalAccess permission not granted.", error.Message);
        // A refused pairing must not leave a partial PFX behind.
        Assert.False(File.Exists(pfx));
    }

    [Fact]
    public async Task Ping_Succeeds()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();

        // The test passes when the command completes without throwing.
        await processor.ExecuteCommandAsync(new PingCommand());
    }

    [Fact]
    public async Task CustomMessage_ReadsTheZoneStatusThatACommandSet()
    {
        await using var hub = TestHub.Start();
        await using var processor = await TestHub.ConnectAsync();
        // Zone 1 is set to level 37 here so that the raw read below has a known value to return.
        await processor.ExecuteCommandAsync(new GoToDimmedLevelCommand(1, 37));

        var reply = await processor.ExecuteCommandAsync(new SendCustomMessageCommand(new LeapBaseMessage
        {
            CommuniqueType = CommuniqueType.ReadRequest,
            Header = { Url = "/zone/1/status" }
        }));

        // The reply is decoded into a typed message from its MessageBodyType, even though the
        // request was sent untyped.
        var zone = Assert.IsType<LeapMessage<ZoneBody>>(reply);
        Assert.Equal([1u], zone.Body.Ids);
        Assert.Equal((ushort)37, zone.Body.ZoneStatus.Level);
    }
}
