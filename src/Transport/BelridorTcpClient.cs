/*
 * Keeps a TLS connection to the device alive and splits the incoming text stream into
 * CRLF-terminated messages. Start launches a loop that connects, performs the TLS 1.2/1.3
 * handshake with the optional client certificate, raises Connected and then reads until the stream
 * ends or fails. After an error it waits five seconds and tries again, until its token is
 * cancelled. Each complete line is raised through MessageReceived on the reading thread, and
 * SendAsync writes UTF-8 text to the same TLS stream.
 */
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BradeMex.NET.Transport.Data;
using Serilog;

namespace BradeMex.NET.Transport;

public class BelridorTcpClient : IAsyncDisposable
{
    public string Host { get; set; }
    public int Port { get; set; }
    public event EventHandler? Connected;
    public event EventHandler? Disconnected;
    public event EventHandler<MessageRecievedEventArgs>? MessageReceived;

    private TcpClient? _client;
    private NetworkStream? _networkStream;
    private SslStream? _sslStream;
    private CancellationTokenSource? _cts;
    private X509Certificate2? _clientCertificate;

    private readonly ILogger _log = Log.ForContext<BelridorTcpClient>();

    public BelridorTcpClient(string host, int port, X509Certificate2? clientCertificate = null)
    {
        Host = host;
        Port = port;
        _clientCertificate = clientCertificate;
    }

    public async ValueTask DisposeAsync()
    {
        _log.Debug("Disposing BelridorTcpClient resources...");

        // Ends the connection loop, so that it does not connect again.
        _cts?.Cancel();

        if (_sslStream != null)
        {
            await _sslStream.DisposeAsync();
            _sslStream = null;
        }

        // No separate disposal is needed here: the SslStream was created to close its inner
        // stream, and disposing the TcpClient closes the socket too.
        _networkStream = null;
        _client?.Dispose();
        _client = null;
    }

    /// <summary>
    /// Needs a writable TLS stream; the text is written as UTF-8 with nothing appended, so any line
    /// terminator has to be in the message itself.
    /// </summary>
    public async Task SendAsync(string message)
    {
        if (_sslStream is not { CanWrite: true })
            throw new InvalidOperationException("Not connected to the server.");

        _log.Verbose("Sending message: {Message}", message);
        var buffer = Encoding.UTF8.GetBytes(message);
        await _sslStream.WriteAsync(buffer);
    }

    /// <summary>
    /// Cancels the token of any earlier loop before starting a new one; the loop's task is not
    /// awaited, so its errors appear only in the log.
    /// </summary>
    public void Start()
    {
        _cts?.Cancel();
        _cts = new CancellationTokenSource();
        StartConnectionLoop(_cts.Token);
    }

    public void Restart()
    {
        // Closes the connection; the connection loop connects again after its pause.
        _client?.Dispose();
    }

    /// <summary>
    /// async void: cancels the loop's token, then raises Disconnected, which fires from nowhere
    /// else in this class.
    /// </summary>
    public async void Stop()
    {
        if (_cts != null)
        {
            await _cts.CancelAsync();
            _cts = null;
        }

        Disconnected?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Returns at once if no TLS stream exists; otherwise reads chunks of up to 4096 bytes and
    /// keeps any unterminated tail for the next read.
    /// </summary>
    private async Task ReceiveMessages(CancellationToken token)
    {
        if (_sslStream == null)
            return;

        var messageBuilder = new StringBuilder();
        var buffer = new byte[4096];

        while (!token.IsCancellationRequested)
        {
            // Cancellation makes this read throw, and the connection loop's catch handles it.
            var bytesRead = await _sslStream.ReadAsync(buffer, 0, buffer.Length, token);
            _log.Verbose("Read {BytesRead} bytes from SSL stream", bytesRead);
            // Zero bytes means the peer closed; returning lets the connection loop reconnect at
            // once, without its five-second pause.
            if (bytesRead == 0)
            {
                _log.Debug("Remote server closed the connection. Read 0 bytes.");
                break;
            }

            var message = Encoding.UTF8.GetString(buffer, 0, bytesRead);
            messageBuilder.Append(message);

            var currentMessage = messageBuilder.ToString();
            // If the text so far is "A\r\nB\r\nC", then A and B are raised and "C" waits in the
            // builder for a later read that brings its "\r\n".
            while (currentMessage.IndexOf("\r\n", StringComparison.Ordinal) is var delimiterIndex && delimiterIndex >= 0)
            {
                var completeMessage = currentMessage[..delimiterIndex];
                currentMessage = currentMessage[(delimiterIndex + 2)..];

                MessageReceived?.Invoke(this, new MessageRecievedEventArgs(completeMessage));
            }

            messageBuilder.Clear();
            messageBuilder.Append(currentMessage);
        }
    }

    /// <summary>
    /// Each pass disposes the previous streams and socket before opening new ones. Exceptions from
    /// connecting, the handshake, reading or a Connected/MessageReceived handler are logged and
    /// followed by a five-second wait; cancelling the token during that wait makes Task.Delay
    /// throw, which ends the loop.
    /// </summary>
    private async Task StartConnectionLoop(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                _log.Debug("Attempting to connect to {Host}:{Port}...", Host, Port);
                _sslStream?.Dispose();
                _client?.Dispose();
                _client = new TcpClient();
                await _client.ConnectAsync(Host, Port, token);

                _networkStream = _client.GetStream();
                // With leaveInnerStreamOpen false, disposing the SslStream also closes the network
                // stream.
                _sslStream = new SslStream(_networkStream, false);

                // Customize SSL Auth Options
                var sslOptions = new SslClientAuthenticationOptions
                {
                    TargetHost = string.Empty,
                    EnabledSslProtocols = SslProtocols.Tls12 | SslProtocols.Tls13,
                    RemoteCertificateValidationCallback = (sender, cert, chain, errors) => ValidateBelridorCertificate(cert, chain, errors),
                    ClientCertificates = _clientCertificate is null ? null :
                        [_clientCertificate]
                };

                await _sslStream.AuthenticateAsClientAsync(sslOptions, token);

                _log.Information("Successfully connected and authenticated SSL stream. {Host}:{Port}", Host, Port);
                // Connected is raised synchronously before reading starts, so a handler that
                // waited here for a reply would block the very read that delivers it.
                Connected?.Invoke(this, EventArgs.Empty);

                await ReceiveMessages(token);
            }
            catch (Exception ex)
            {
                _log.Warning(ex, "Connection error for {Host}:{Port}. Reconnecting in 5s...", Host, Port);
                await Task.Delay(TimeSpan.FromSeconds(5), token);
            }
        }
    }

    private bool ValidateBelridorCertificate(X509Certificate? cert, X509Chain? chain, SslPolicyErrors errors)
    {
        return true;
    }

}
