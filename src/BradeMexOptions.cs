/*
 * Connection settings for the processor, built through one of two factories. Both factories set
 * port 8081; one adds a client certificate for authentication and the other a username and
 * password.
 */
using System.Security.Cryptography.X509Certificates;

namespace BradeMex.NET;

public class BradeMexOptions
{
    public static BradeMexOptions CreateWithClientCertificateAuth(string host, X509Certificate2 clientCertificate) => new()
    {
        Host = host,
        Port = 8081,
        ClientCertificate = clientCertificate
    };

    public static BradeMexOptions CreateWithUsernamePasswordAuth(string host, string username, string password) => new()
    {
        Host = host,
        Port = 8081,
        Username = username,
        Password = password
    };

    internal string Host { get; set; } = "";
    /// <summary>
    /// Both factories replace this 8080 default with 8081, so it remains only on an instance made
    /// with the bare constructor.
    /// </summary>
    internal int Port { get; set; } = 8080;
    internal string Username { get; set; } = "";
    internal string Password { get; set; } = "";
    internal X509Certificate2? ClientCertificate { get; set; }
}
