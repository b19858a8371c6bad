/*
 * Owns one TLS client to the device and turns each received line into a LeapBaseMessage. Each
 * message goes to every registered component whose target client tag matches, and is then queued
 * for whichever command is running. Commands run one at a time under a single-permit semaphore,
 * and each gets a fresh response channel through a CommandContext. On each connect the processor
 * logs in unless a client certificate is set, subscribes to all zones and areas, then raises Ready
 * and completes ReadyTcs. A timer sends a ping every minute after a five-second delay, and
 * disposal unsubscribes, cleans up components and closes the client.
 */
using System.Threading.Channels;
using BradeMex.NET.Commands;
using BradeMex.NET.Components;
using BradeMex.NET.Helpers;
using BradeMex.NET.Models;
using BradeMex.NET.Transport;
using Newtonsoft.Json;
using Serilog;

namespace BradeMex.NET;

public class BradeMexProcessor : IAsyncDisposable
{
    /// <summary>
    /// Client tags passed to the all-areas and all-zones subscribe commands on every connect.
    /// </summary>
    public const string AreaSubscriberClientTag = "AllAreasSubscriber";
    public const string ZoneSubscriberClientTag = "AllZonesSubscriber";

    private readonly ClientTagManager _clientTagManager = new();
    /// <summary>
    /// Single permit: commands run one after another, because each command replaces the shared
    /// response channel and would otherwise read another command's replies.
    /// </summary>
    private readonly SemaphoreSlim _commandSemaphore = new(1, 1);
    private readonly List<IComponent> _components = [];
    private readonly BradeMexOptions _options;
    private readonly ILogger _log = Log.ForContext<BradeMexProcessor>();

    /// <summary>
    /// Replaced before every command, and incoming messages are written to whichever channel is
    /// current, so a command only sees messages that arrive after it started.
    /// </summary>
    private Channel<LeapBaseMessage> _responseChannel = Channel.CreateUnbounded<LeapBaseMessage>();
    private BelridorTcpClient? _client;
    /// <summary>
    /// True for the whole login/subscribe sequence; the generic ExecuteCommandAsync throws while it
    /// is set.
    /// </summary>
    private bool _isConnecting;
    private Timer _pingTimer;

    public string IpAddress => _options.Host;
    public event EventHandler? Ready;
    /// <summary>
    /// Completed on the first successful login only; later reconnections raise Ready again, but
    /// TrySetResult leaves the finished task as it is.
    /// </summary>
    public TaskCompletionSource ReadyTcs { get; } = new();

    public BradeMexProcessor(BradeMexOptions options)
    {
        _options = options;

        ObtainClient();
        // The ping blocks the timer thread with Wait until the command finishes; any failure, such
        // as no client or a connect in progress, is only logged.
        _pingTimer = new Timer(_ =>
        {
            try
            {
                ExecuteCommandAsync(new PingCommand()).Wait();
            }
            catch (Exception e)
            {
                _log.Warning(e, "Ping command failed.");
            }
        }, null, TimeSpan.FromSeconds(5), TimeSpan.FromMinutes(1));
    }

    /// <summary>
    /// The list is also read under this lock by the message handler, which runs on the client's
    /// receive loop.
    /// </summary>
    public void AddComponent(IComponent component)
    {
        lock (_components)
            _components.Add(component);
    }

    public async ValueTask DisposeAsync()
    {
        // The timer is stopped first so no ping competes with the unsubscribe commands below.
        await _pingTimer.DisposeAsync();

        try
        {
            // The semaphore-free variants are called directly; an exception here skips the
            // remaining component cleanup but still reaches disposal of the semaphore and the
            // client.
            await ExecuteCommandUnsafeAsync(new UnsubscribeFromUrl(ProtocolUtil.BuildAllAreaSubscribe().Header.Url!));
            await ExecuteCommandUnsafeAsync(new UnsubscribeFromUrl(ProtocolUtil.BuildAllZoneSubscribe().Header.Url!));

            foreach (var comp in _components)
                comp.Cleanup(this);
        }
        catch (Exception e)
        {
            _log.Warning(e, "Error during disposal of BradeMexProcessor.");
        }

        _commandSemaphore.Dispose();

        if (_client is not null)
            await _client.DisposeAsync();
    }

    /// <summary>
    /// Waits for the permit, fails at once when no client exists, and releases the permit on every
    /// path, including when the command throws.
    /// </summary>
    public async Task ExecuteCommandAsync(ICommand command)
    {
        await _commandSemaphore.WaitAsync();

        if (_client == null)
        {
            _commandSemaphore.Release();
            throw new InvalidOperationException("Client is not connected.");
        }

        try
        {
            await ExecuteCommandUnsafeAsync(command);
        }
        finally
        {
            _commandSemaphore.Release();
        }
    }

    /// <summary>
    /// Besides the checks of the untyped overload, this throws when the connect sequence has
    /// started, so a caller that won the permit first cannot run ahead of login.
    /// </summary>
    public async Task<T> ExecuteCommandAsync<T>(ICommand<T> command)
    {
        await _commandSemaphore.WaitAsync();

        if (_isConnecting)
        {
            _commandSemaphore.Release();
            throw new InvalidOperationException("Cannot execute commands while connecting.");
        }

        if (_client == null)
        {
            _commandSemaphore.Release();
            throw new InvalidOperationException("Client is not connected.");
        }

        try
        {
            return await ExecuteCommandUnsafeAsync(command);
        }
        finally
        {
            _commandSemaphore.Release();
        }
    }

    #region Internal

    public void RemoveComponent(IComponent component)
    {
        lock (_components)
            _components.Remove(component);
        // Cleanup runs after the component has left the list and outside the lock.
        component.Cleanup(this);
    }

    /// <summary>
    /// async void event handler: disposes the old client, then builds and starts a new one, which
    /// replaces _client and begins connecting again.
    /// </summary>
    private async void ClientOnDisconnected(object? sender, EventArgs e)
    {
        if (sender is BelridorTcpClient client)
            await client.DisposeAsync();
        ObtainClient();
    }

    /// <summary>
    /// The caller must hold the permit or otherwise be the only command running; the new channel
    /// means the command's reader sees only messages from this point on.
    /// </summary>
    private async Task ExecuteCommandUnsafeAsync(ICommand command)
    {
        if (_client == null)
            throw new InvalidOperationException("Client is not connected.");

        _responseChannel = Channel.CreateUnbounded<LeapBaseMessage>();
        var context = new CommandContext(_client, _responseChannel.Reader, _clientTagManager);

        await command.ExecuteAsync(context);
    }

    private async Task<T> ExecuteCommandUnsafeAsync<T>(ICommand<T> command)
    {
        if (_client == null)
            throw new InvalidOperationException("Client is not connected.");

        _responseChannel = Channel.CreateUnbounded<LeapBaseMessage>();
        var context = new CommandContext(_client, _responseChannel.Reader, _clientTagManager);

        return await command.ExecuteAsync(context);
    }
    #endregion

    #region Connection

    private void ObtainClient()
    {
        _client = new BelridorTcpClient(_options.Host, _options.Port, _options.ClientCertificate);
        _client.Connected += OnConnected;
        _client.Disconnected += ClientOnDisconnected;
        // Runs once per received line. Matching components get Accept synchronously before the
        // message is queued, so an exception in a component or in parsing is logged and the
        // message never reaches the response channel.
        _client.MessageReceived += async (_, e) =>
        {
            try
            {
                _log.Verbose("Message received: {Message}", e.Message);

                // A line that deserializes to null is skipped without logging.
                if (JsonConvert.DeserializeObject<LeapBaseMessage>(e.Message) is { } message)
                {
                    var clientTag = message.Header.ClientTag;
                    List<IComponent> target;
                    lock (_components)
                        target = _components.Where(component => component.TargetClientTag == clientTag).ToList();

                    foreach (var component in target)
                    {
                        component.Accept(message);
                    }

                    await _responseChannel.Writer.WriteAsync(message);
                }
            }
            catch (Exception ex)
            {
                _log.Warning(ex, "Error processing received message: {ErrorMessage}", e.Message);
            }
        };
        // Start begins the client's reconnecting loop; every successful handshake raises
        // Connected, which triggers login again.
        _client.Start();
    }

    /// <summary>
    /// Runs on the thread pool because the client raises Connected before it starts reading, and
    /// the login commands need that reading to get their replies.
    /// </summary>
    private void OnConnected(object? sender, EventArgs e)
        => Task.Run(ConnectAndSubscribeAsync);

    private async Task ConnectAndSubscribeAsync()
    {
        // Set before waiting for the permit, so a generic command that gets the permit ahead of
        // this sequence is rejected instead of running before login.
        _isConnecting = true;
        await _commandSemaphore.WaitAsync();

        var success = false;

        try
        {
            _log.Information("Connected to BradeMex. Logging in...");

            // Handle authentication via username/password only if no client certificate is loaded
            if (_options.ClientCertificate is null && _options.Username != null && _options.Password != null)
                await ExecuteCommandUnsafeAsync(new LoginCommand(_options.Username, _options.Password));
            else
                _log.Information("Client certificate already provided. Skipping login command.");

            // Subscriptions are renewed on every connect, since a new connection starts without
            // them.
            await ExecuteCommandUnsafeAsync(new SubscribeToAllZonesCommand(ZoneSubscriberClientTag));
            _log.Information("Subscribed to all zones.");
            await ExecuteCommandUnsafeAsync(new SubscribeToAllAreasCommand(AreaSubscriberClientTag));
            _log.Information("Subscribed to all areas.");

            _isConnecting = false;

            _log.Information("Login successful. Processor is ready.");
            success = true;
        }
        catch (Exception e)
        {
            _log.Warning(e, "Login failed. Disconnecting...");
            // Restart closes the socket; the connection loop fails its read, waits five seconds,
            // reconnects, and Connected starts this sequence again.
            _client?.Restart();
        }
        finally
        {
            // The flag and the permit are reset on both paths, and Ready is raised only after the
            // permit is released, so its handlers can run commands at once.
            _isConnecting = false;
            _commandSemaphore.Release();

            if (success)
            {
                Ready?.Invoke(this, EventArgs.Empty);
                ReadyTcs.TrySetResult();
            }
        }
    }

    #endregion
}

/// <summary>
/// Event data holding one raw text message.
/// </summary>
public class DataReceivedEventArgs(string message) : EventArgs
{
    public string Message { get; set; } = message;
}

/// <summary>
/// Event data holding one parsed message of type T.
/// </summary>
public class LeapMessageRecievedEventArgs<T>(T message) : EventArgs where T : LeapBaseMessage
{
    public T Message { get; set; } = message;
}
