using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace BradeMex.NET
{
	public static class LapPairingHelper
	{
		public static async Task<byte[]> CreateP12Async(string certPem, string keyPem)
		{
			using var cert = X509Certificate2.CreateFromPem(certPem);
			using var key = RSA.Create();
			key.ImportFromPem(keyPem);
			using var certWithKey = cert.CopyWithPrivateKey(key);
			return certWithKey.Export(X509ContentType.Pfx, (string)null);
		}

		public static async Task PairAndGeneratePfxFile(string host, string pfxFilePath, int port = 8083)
		{
			var (certPem, keyPem) = await PairAsync(host, port);
			byte[] pfxBytes = await CreateP12Async(certPem, keyPem);
			await WriteP12ToFileAsync(pfxBytes, pfxFilePath);
		}

		public static async Task<(string, string)> PairAsync(string host, int port = 8083)
		{
			var clientCert = new X509Certificate2(_lapBytes);
			var tcpClient = new TcpClient();
			await tcpClient.ConnectAsync(host, port);
			await using var networkStream = tcpClient.GetStream();

			var sslStream = new SslStream(networkStream, false);
			await sslStream.AuthenticateAsClientAsync(new SslClientAuthenticationOptions
			{
				TargetHost = "",
				ClientCertificates = new X509Certificate2Collection { clientCert },
				RemoteCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true,
				EnabledSslProtocols = SslProtocols.Tls12
			});

			var buffer = new byte[4096];
			int bytesRead = await sslStream.ReadAsync(buffer);
			if (bytesRead == 0)
				throw new Exception("No data received from the device during pairing.");

			string messageText = Encoding.UTF8.GetString(buffer, 0, bytesRead);
			var message = JsonConvert.DeserializeObject<LapPermissionMessage>(messageText);
			if (message == null)
				throw new Exception("Failed to deserialize permission message.");

			if (!message.Body.Status.Permissions.Contains("PhysicalAccess"))
				throw new Exception("Pairing failed: PhysicalAccess permission not granted.");

			var rsa = new RSACryptoServiceProvider(2048);
			rsa.PersistKeyInCsp = false;

			string pairRequestString = CreatePairRequest(rsa);
			await sslStream.WriteAsync(Encoding.UTF8.GetBytes(pairRequestString));

			bytesRead = await sslStream.ReadAsync(buffer);
			messageText = Encoding.UTF8.GetString(buffer, 0, bytesRead);
			var pairResponse = JsonConvert.DeserializeObject<AssociationSigningResult>(messageText);
			if (pairResponse?.Body.SigningResult.Certificate == null)
				throw new Exception("Pairing failed: Invalid response from device.");

			string keyPem = BytesToPem(rsa.ExportPkcs8PrivateKey(), "PRIVATE KEY");
			return (pairResponse.Body.SigningResult.Certificate, keyPem);
		}

		public static async Task WriteP12ToFileAsync(byte[] pfxBytes, string filePath)
		{
			await File.WriteAllBytesAsync(filePath, pfxBytes);
		}

		private static string BytesToPem(byte[] bytes, string type)
		{
			var builder = new StringBuilder();
			builder.AppendLine("-----BEGIN " + type + "-----");
			string base64 = Convert.ToBase64String(bytes);
			for (int start = 0; start < base64.Length; start += 64)
			{
				int end = Math.Min(start + 64, base64.Length);
				builder.AppendLine(base64.Substring(start, end - start));
			}
			builder.AppendLine("-----END " + type + "-----");
			return builder.ToString();
		}

		private static string CreatePairRequest(RSA rsa)
		{
			var request = new CertificateRequest("CN=homebridge-belridor-caseta-leap", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			byte[] csr = request.CreateSigningRequest();
			string csrPem = BytesToPem(csr, "CERTIFICATE REQUEST");
			var csrRequest = new CsrRequest(csrPem);
			string json = JsonConvert.SerializeObject(csrRequest);
			return json + "\n";
		}

		// PKCS#12 client certificate (with private key) presented during pairing.
		private static byte[] _lapBytes = [];
	}
}
