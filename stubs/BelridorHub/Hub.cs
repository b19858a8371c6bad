// Stand-in for the BradeMex hub, a device these machines lack. Written from what BradeMex.NET sends
// and reads, not from the device: line-delimited JSON over TLS on port 8081, pairing on port 8083,
// both on loopback only. It keeps the state that the library's commands change and answers from it.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelridorHub;

public sealed class Hub : IAsyncDisposable
{
    public static readonly IPAddress Address = IPAddress.Loopback;
    public const int LeapPort = 8081;
    public const int PairingPort = 8083;
    private const int RecordSize = 1024;

    private static readonly string[] ButtonCommands = ["PressAndHold", "Release", "PressAndRelease", "MultiTap"];
    private static readonly string[] LedStates = ["Unknown", "On", "Off", "NormalFlash", "RapidFlash"];

    private readonly Layout _layout;
    private readonly object _gate = new();
    private readonly Dictionary<int, JObject> _zones = new();
    private readonly Dictionary<int, JObject> _areas = new();
    private readonly Dictionary<int, string> _leds = new();
    private readonly List<Connection> _connections = [];
    private readonly CancellationTokenSource _cts = new();
    private readonly List<TcpListener> _listeners = [];

    /// <summary>Server certificate, and the CA that signs the client certificates of pairing.</summary>
    private readonly X509Certificate2 _ca;

    public Hub(Layout layout)
    {
        _layout = layout;
        foreach (var zone in layout.Zones)
            _zones[zone.Id] = zone.ControlType switch
            {
                "Switched" => new JObject { ["SwitchedLevel"] = "Off" },
                "ShadeWithTilt" => new JObject { ["Level"] = 0, ["Tilt"] = 0 },
                _ => new JObject { ["Level"] = 0 }
            };
        foreach (var area in layout.Areas)
            _areas[area.Id] = new JObject { ["Level"] = 0 };
        foreach (var led in layout.Leds)
            _leds[led] = "Unknown";

        var request = new CertificateRequest("CN=Hub stand-in CA", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        _ca = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));
    }

    /// <summary>Open connections on the LEAP port, whether or not they have logged in.</summary>
    public int ClientCount { get { lock (_gate) return _connections.Count; } }

    /// <summary>Live subscriptions of all connections.</summary>
    public int SubscriptionCount { get { lock (_gate) return _connections.Sum(c => c.Subscriptions.Count); } }

    public void Start()
    {
        Listen(LeapPort, ServeLeapAsync);
        Listen(PairingPort, ServePairingAsync);
    }

    public async ValueTask DisposeAsync()
    {
        await _cts.CancelAsync();
        foreach (var listener in _listeners)
            listener.Stop();
        lock (_gate)
            foreach (var connection in _connections)
                connection.Client.Dispose();
    }

    private void Listen(int port, Func<TcpClient, Task> serve)
    {
        var listener = new TcpListener(Address, port);
        listener.Start();
        _listeners.Add(listener);
        _ = Task.Run(async () =>
        {
            while (!_cts.IsCancellationRequested)
            {
                var client = await listener.AcceptTcpClientAsync(_cts.Token);
                _ = Task.Run(async () =>
                {
                    using (client)
                        try { await serve(client); }
                        catch (Exception e) when (e is IOException or AuthenticationException or OperationCanceledException or ObjectDisposedException) { }
                });
            }
        });
    }

    /// <summary>
    /// Sends a message in TLS records of at most RecordSize bytes with a short pause between them, as over a slow
    /// link, so a long message reaches the reader in pieces.
    /// </summary>
    private static async Task WriteAsync(Stream stream, JObject message, string end = "\r\n")
    {
        var bytes = Encoding.UTF8.GetBytes(message.ToString(Formatting.None) + end);
        for (var sent = 0; sent < bytes.Length; sent += RecordSize)
        {
            if (sent > 0)
                await Task.Delay(20);
            await stream.WriteAsync(bytes.AsMemory(sent, Math.Min(RecordSize, bytes.Length - sent)));
        }
    }

    #region Pairing

    private async Task ServePairingAsync(TcpClient client)
    {
        await using var ssl = new SslStream(client.GetStream(), false);
        await ssl.AuthenticateAsServerAsync(new SslServerAuthenticationOptions
        {
            ServerCertificate = _ca,
            EnabledSslProtocols = SslProtocols.Tls12,
            ClientCertificateRequired = true,
            RemoteCertificateValidationCallback = (_, certificate, _, _) => certificate != null
        }, _cts.Token);

        var permissions = new JArray("Public");
        if (_layout.PairingButtonPressed)
            permissions.Add("PhysicalAccess");
        await WriteAsync(ssl, new JObject
        {
            ["Header"] = new JObject { ["StatusCode"] = "200 OK", ["ContentType"] = "status;plurality=single" },
            ["Body"] = new JObject { ["Status"] = new JObject { ["Permissions"] = permissions } }
        });

        using var reader = new StreamReader(ssl);
        if (await reader.ReadLineAsync(_cts.Token) is not { } line)
            return;
        var header = new JObject { ["ContentType"] = "signing-result;plurality=single" };
        var reply = new JObject { ["Header"] = header };
        try
        {
            var request = JObject.Parse(line);
            header["ClientTag"] = request.SelectToken("Header.ClientTag")?.DeepClone();
            if (!_layout.PairingButtonPressed)
                throw new UnauthorizedAccessException();
            var csr = CertificateRequest.LoadSigningRequestPem((string?)request.SelectToken("Body.Parameters.CSR") ?? "",
                HashAlgorithmName.SHA256, CertificateRequestLoadOptions.Default, RSASignaturePadding.Pkcs1);
            var serial = RandomNumberGenerator.GetBytes(8);
            serial[0] &= 0x7F;
            using var certificate = csr.Create(_ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5), serial);
            header["StatusCode"] = "200 OK";
            reply["Body"] = new JObject
            {
                ["SigningResult"] = new JObject
                {
                    ["Certificate"] = certificate.ExportCertificatePem(),
                    ["RootCertificate"] = _ca.ExportCertificatePem()
                }
            };
        }
        catch (UnauthorizedAccessException)
        {
            header["StatusCode"] = "401 Unauthorized";
        }
        catch (Exception e) when (e is JsonException or CryptographicException or ArgumentException)
        {
            header["StatusCode"] = "400 Bad Request";
        }
        await WriteAsync(ssl, reply);
    }

    #endregion

    #region LEAP

    private sealed class Connection(TcpClient client, Stream stream)
    {
        public readonly TcpClient Client = client;
        public readonly Stream Stream = stream;
        public readonly SemaphoreSlim WriteLock = new(1, 1);
        /// <summary>Subscribed URL and the client tag that its events carry.</summary>
        public readonly Dictionary<string, string?> Subscriptions = new();
        public bool Authenticated;

        public async Task SendAsync(JObject message)
        {
            await WriteLock.WaitAsync();
            try { await WriteAsync(Stream, message); }
            finally { WriteLock.Release(); }
        }
    }

    private async Task ServeLeapAsync(TcpClient client)
    {
        await using var ssl = new SslStream(client.GetStream(), false);
        await ssl.AuthenticateAsServerAsync(new SslServerAuthenticationOptions
        {
            ServerCertificate = _ca,
            ClientCertificateRequired = true,
            RemoteCertificateValidationCallback = (_, _, _, _) => true
        }, _cts.Token);

        var connection = new Connection(client, ssl) { Authenticated = IssuedHere(ssl.RemoteCertificate as X509Certificate2) };
        lock (_gate)
            _connections.Add(connection);
        try
        {
            using var reader = new StreamReader(ssl);
            while (await reader.ReadLineAsync(_cts.Token) is { } line)
            {
                if (line.Length == 0)
                    continue;
                var pushes = new List<(Connection, JObject)>();
                JObject reply;
                lock (_gate)
                    reply = new Request(this, connection, line, pushes).Handle();
                await connection.SendAsync(reply);
                foreach (var (target, message) in pushes)
                    try { await target.SendAsync(message); }
                    catch (Exception e) when (e is IOException or ObjectDisposedException) { }
            }
        }
        finally
        {
            lock (_gate)
                _connections.Remove(connection);
        }
    }

    private bool IssuedHere(X509Certificate2? certificate)
    {
        if (certificate == null)
            return false;
        using var chain = new X509Chain();
        chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
        chain.ChainPolicy.CustomTrustStore.Add(_ca);
        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        return chain.Build(certificate);
    }

    private JObject ZoneStatus(int id) => Status("Zone", id, _zones[id]);

    private JObject AreaStatus(int id) => Status("Area", id, _areas[id]);

    /// <summary>A zone's or area's status: its hrefs and the fields that commands have set.</summary>
    private static JObject Status(string kind, int id, JObject fields)
    {
        var href = $"/{kind.ToLowerInvariant()}/{id}";
        var status = new JObject { ["href"] = $"{href}/status", [kind] = new JObject { ["href"] = href } };
        status.Merge(fields);
        return status;
    }

    private JObject LedStatus(int id) => new()
    {
        ["LEDStatus"] = new JObject
        {
            ["href"] = $"/led/{id}/status",
            ["LED"] = new JObject { ["href"] = $"/led/{id}" },
            ["State"] = _leds[id]
        }
    };

    /// <summary>One request line, handled under the hub's lock; state changes add their events to pushes.</summary>
    private sealed class Request(Hub hub, Connection connection, string line, List<(Connection, JObject)> pushes)
    {
        private string _responseType = "ExceptionResponse";
        private JToken? _clientTag;
        private string _url = "";

        public JObject Handle()
        {
            JObject request;
            try
            {
                request = JObject.Parse(line);
            }
            catch (JsonException)
            {
                return Error("400 Bad Request", "The request is not a JSON object.");
            }

            var type = (string?)request["CommuniqueType"] ?? "";
            if (type.EndsWith("Request"))
                _responseType = type[..^"Request".Length] + "Response";
            _clientTag = request.SelectToken("Header.ClientTag");
            _url = (string?)request.SelectToken("Header.Url") ?? "";
            var body = request["Body"] as JObject;

            if (type == "UpdateRequest" && _url == "/login")
                return Login(body);
            if (!connection.Authenticated)
                return Error("401 Unauthorized", "Log in or present a certificate issued by pairing.");

            var parts = _url.Trim('/').Split('/');
            var id = parts.Length > 1 && int.TryParse(parts[1], out var number) ? number : -1;
            return (type, parts) switch
            {
                ("ReadRequest", _) => Read(parts, id),
                ("SubscribeRequest", _) => Subscribe(parts, id, (bool?)request.SelectToken("Header.Directives.SuppressMessageBody") == true),
                ("UnsubscribeRequest", _) => connection.Subscriptions.Remove(_url)
                    ? Reply("200 OK")
                    : Error("404 Not Found", $"No subscription on {_url}."),
                ("CreateRequest", ["zone", _, "commandprocessor"]) when hub._zones.ContainsKey(id) => ZoneCommand(id, body),
                ("CreateRequest", ["area", _, "commandprocessor"]) when hub._areas.ContainsKey(id) => AreaCommand(id, body),
                ("CreateRequest", ["button", _, "commandprocessor"]) when hub._layout.Buttons.Contains(id) => ButtonCommand(id, body),
                ("UpdateRequest", ["led", _, "status"]) when hub._leds.ContainsKey(id) => UpdateLed(id, body),
                ("CreateRequest" or "UpdateRequest", _) => NotFound(),
                _ => Error("400 Bad Request", $"Unknown CommuniqueType '{type}'.")
            };
        }

        private JObject Reply(string status, string? bodyType = null, JObject? body = null)
        {
            var header = new JObject { ["StatusCode"] = status, ["Url"] = _url };
            if (_clientTag != null)
                header["ClientTag"] = _clientTag.DeepClone();
            if (bodyType != null)
                header["MessageBodyType"] = bodyType;
            var reply = new JObject { ["CommuniqueType"] = _responseType, ["Header"] = header };
            if (body != null)
                reply["Body"] = body;
            return reply;
        }

        private JObject Error(string status, string message) =>
            Reply(status, "ExceptionDetail", new JObject { ["Message"] = message });

        private JObject NotFound() => Error("404 Not Found", $"Nothing at {_url}.");

        private JObject BadCommand(string message) => Error("400 Bad Request", message);

        private JObject Login(JObject? body)
        {
            var login = body?["Login"];
            if ((string?)login?["LoginId"] != hub._layout.UserName || (string?)login?["Password"] != hub._layout.Password)
                return Error("401 Unauthorized", "Wrong login id or password.");
            connection.Authenticated = true;
            return Reply("200 OK", "OneLoginDefinition", new JObject
            {
                ["Login"] = new JObject { ["ContextType"] = login!["ContextType"]?.DeepClone(), ["LoginId"] = hub._layout.UserName }
            });
        }

        private JObject Read(string[] parts, int id) => parts switch
        {
            ["server", "status", "ping"] => Reply("200 OK", "OnePingResponse",
                new JObject { ["PingResponse"] = new JObject { ["LEAPVersion"] = "1.0" } }),
            ["zone", _] when hub._layout.Zones.FirstOrDefault(z => z.Id == id) is { } zone => Reply("200 OK", "OneZoneDefinition",
                new JObject { ["Zone"] = new JObject { ["href"] = $"/zone/{id}", ["Name"] = zone.Name, ["ControlType"] = zone.ControlType } }),
            ["zone", _, "status"] when hub._zones.ContainsKey(id) => Reply("200 OK", "OneZoneStatus",
                new JObject { ["ZoneStatus"] = hub.ZoneStatus(id) }),
            ["area", _] when hub._layout.Areas.FirstOrDefault(a => a.Id == id) is { } area => Reply("200 OK", "OneAreaDefinition",
                new JObject { ["Area"] = new JObject { ["href"] = $"/area/{id}", ["Name"] = area.Name } }),
            ["area", _, "status"] when hub._areas.ContainsKey(id) => Reply("200 OK", "OneAreaStatus",
                new JObject { ["AreaStatus"] = hub.AreaStatus(id) }),
            ["led", _, "status"] when hub._leds.ContainsKey(id) => Reply("200 OK", "OneLEDStatus", hub.LedStatus(id)),
            _ => NotFound()
        };

        private JObject Subscribe(string[] parts, int id, bool suppressBody)
        {
            var (bodyType, body) = parts switch
            {
                ["zone", "status"] => ("MultipleZoneStatus",
                    new JObject { ["ZoneStatuses"] = new JArray(hub._zones.Keys.Select(hub.ZoneStatus)) }),
                ["area", "status"] => ("MultipleAreaStatus",
                    new JObject { ["AreaStatuses"] = new JArray(hub._areas.Keys.Select(hub.AreaStatus)) }),
                ["button", _, "status", "event"] when hub._layout.Buttons.Contains(id) => (null, null),
                ["led", _, "status"] when hub._leds.ContainsKey(id) => ("OneLEDStatus", hub.LedStatus(id)),
                _ => ("", null)
            };
            if (bodyType == "")
                return NotFound();
            connection.Subscriptions[_url] = (string?)_clientTag;
            return suppressBody || body == null ? Reply("200 OK") : Reply("200 OK", bodyType, body);
        }

        /// <summary>Sends an event to every connection subscribed to subscriptionUrl, under that subscription's tag.</summary>
        private void Push(string subscriptionUrl, string statusUrl, string bodyType, JObject body)
        {
            foreach (var target in hub._connections)
                if (target.Subscriptions.TryGetValue(subscriptionUrl, out var tag))
                {
                    var header = new JObject { ["StatusCode"] = "200 OK", ["Url"] = statusUrl, ["MessageBodyType"] = bodyType };
                    if (tag != null)
                        header["ClientTag"] = tag;
                    pushes.Add((target, new JObject { ["CommuniqueType"] = "ReadResponse", ["Header"] = header, ["Body"] = body.DeepClone() }));
                }
        }

        /// <summary>A level from 0 to 100, or null where the token is not one.</summary>
        private static int? Level(JToken? token) =>
            token is { Type: JTokenType.Integer or JTokenType.Float } && (double)token is >= 0 and <= 100 and var level
                ? (int)Math.Round(level)
                : null;

        private static bool FadeTimeIsValid(JToken? parameters) =>
            parameters?["FadeTime"] is not { } fade || (fade.Type == JTokenType.String && TimeSpan.TryParse((string?)fade, out _));

        private JObject ZoneCommand(int id, JObject? body)
        {
            var command = body?["Command"];
            var status = hub._zones[id];
            switch ((command?["CommandType"] as JValue)?.Value as string)
            {
                case "GoToDimmedLevel":
                    if (Level(command!.SelectToken("DimmedLevelParameters.Level")) is not { } dimmed)
                        return BadCommand("DimmedLevelParameters.Level must be from 0 to 100.");
                    status["Level"] = dimmed;
                    break;
                case "GoToSwitchedLevel":
                    var switched = (string?)command!.SelectToken("SwitchedLevelParameters.SwitchedLevel");
                    if (switched is not "On" and not "Off")
                        return BadCommand("SwitchedLevelParameters.SwitchedLevel must be On or Off.");
                    status["SwitchedLevel"] = switched;
                    break;
                case "GoToShadeLevel":
                    if (Level(command!.SelectToken("ShadeLevelParameters.Level")) is not { } shade
                        || !FadeTimeIsValid(command["ShadeLevelParameters"]))
                        return BadCommand("ShadeLevelParameters needs a Level from 0 to 100 and a FadeTime, if any, as HH:MM:SS.");
                    status["Level"] = shade;
                    break;
                case "GoToShadeLevelWithTilt":
                    var parameters = command!["ShadeWithTiltLevelParameters"];
                    int? level = Level(parameters?["Level"]), tilt = Level(parameters?["Tilt"]);
                    if ((level == null && parameters?["Level"] != null) || (tilt == null && parameters?["Tilt"] != null)
                        || (level == null && tilt == null) || !FadeTimeIsValid(parameters))
                        return BadCommand("ShadeWithTiltLevelParameters needs a Level or a Tilt from 0 to 100.");
                    if (level != null)
                        status["Level"] = level;
                    if (tilt != null)
                        status["Tilt"] = tilt;
                    break;
                case "Raise":
                    status["Level"] = 100;
                    break;
                case "Lower":
                    status["Level"] = 0;
                    break;
                case "Stop":
                case "StopTilt":
                    break;
                default:
                    return BadCommand("Unknown or missing Command.CommandType.");
            }
            Push("/zone/status", $"/zone/{id}/status", "OneZoneStatus", new JObject { ["ZoneStatus"] = hub.ZoneStatus(id) });
            return Reply("201 Created");
        }

        private JObject AreaCommand(int id, JObject? body)
        {
            var command = body?["Command"];
            var status = hub._areas[id];
            switch ((command?["CommandType"] as JValue)?.Value as string)
            {
                case "GoToGroupLightingLevel":
                    var parameters = command!["GroupLightingLevelParameters"];
                    var level = Level(parameters?["Level"]);
                    if ((level == null && parameters?["Level"] != null) || !FadeTimeIsValid(parameters))
                        return BadCommand("GroupLightingLevelParameters needs a Level, if any, from 0 to 100.");
                    if (level != null)
                        status["Level"] = level;
                    break;
                case "GoToScene":
                    if ((string?)command!.SelectToken("GoToSceneParameters.CurrentScene.href") is not { Length: > 0 } scene)
                        return BadCommand("GoToSceneParameters.CurrentScene.href is missing.");
                    status["CurrentScene"] = new JObject { ["href"] = scene };
                    break;
                default:
                    return BadCommand("Unknown or missing Command.CommandType.");
            }
            Push("/area/status", $"/area/{id}/status", "OneAreaStatus", new JObject { ["AreaStatus"] = hub.AreaStatus(id) });
            return Reply("201 Created");
        }

        private JObject ButtonCommand(int id, JObject? body)
        {
            string[]? events = (body?.SelectToken("Command.CommandType") as JValue)?.Value switch
            {
                "PressAndHold" => ["Press"],
                "Release" => ["Release"],
                "PressAndRelease" => ["Press", "Release"],
                "MultiTap" => ["MultiTap"],
                _ => null
            };
            if (events == null)
                return BadCommand($"Command.CommandType must be one of {string.Join(", ", ButtonCommands)}.");
            foreach (var eventType in events)
                Push($"/button/{id}/status/event", $"/button/{id}/status/event", "OneButtonStatusEvent", new JObject
                {
                    ["ButtonStatus"] = new JObject
                    {
                        ["href"] = $"/button/{id}/status/event",
                        ["Button"] = new JObject { ["href"] = $"/button/{id}" },
                        ["ButtonEvent"] = new JObject { ["EventType"] = eventType }
                    }
                });
            return Reply("201 Created");
        }

        private JObject UpdateLed(int id, JObject? body)
        {
            if ((body?.SelectToken("LEDStatus.State") as JValue)?.Value is not string state || !LedStates.Contains(state))
                return BadCommand($"LEDStatus.State must be one of {string.Join(", ", LedStates)}.");
            hub._leds[id] = state;
            Push($"/led/{id}/status", $"/led/{id}/status", "OneLEDStatus", hub.LedStatus(id));
            return Reply("200 OK", "OneLEDStatus", hub.LedStatus(id));
        }
    }

    #endregion
}
