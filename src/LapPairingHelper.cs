/*
 * Pairs with a device over TLS and turns the certificate it signs into a PKCS#12 file. PairAsync
 * connects with an embedded client certificate and reads one JSON line that must grant
 * PhysicalAccess. It then generates a fresh RSA key, sends a certificate signing request, and
 * reads back the signed certificate. It returns that certificate with the key as PEM.
 * CreateP12Async joins the two into PFX bytes, and PairAndGeneratePfxFile runs these steps in
 * order and writes the result to disk.
 */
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
		/// <summary>
		/// Has no await, so it runs synchronously and returns a completed task. The certificate and
		/// key PEM must belong together, because CopyWithPrivateKey throws if the RSA key does not
		/// match the certificate's public key.
		/// </summary>
		public static async Task<byte[]> CreateP12Async(string certPem, string keyPem)
		{
			using var cert = X509Certificate2.CreateFromPem(certPem);
			using var key = RSA.Create();
			key.ImportFromPem(keyPem);
			using var certWithKey = cert.CopyWithPrivateKey(key);
			// Exports with a null password, so the PFX can be opened without one.
			return certWithKey.Export(X509ContentType.Pfx, (string)null);
		}

		/// <summary>
		/// The PEM pair only lives in memory between the three calls, and only the PFX bytes reach
		/// the file.
		/// </summary>
		public static async Task PairAndGeneratePfxFile(string host, string pfxFilePath, int port = 8083)
		{
			var (certPem, keyPem) = await PairAsync(host, port);
			byte[] pfxBytes = await CreateP12Async(certPem, keyPem);
			await WriteP12ToFileAsync(pfxBytes, pfxFilePath);
		}

		public static async Task<(string, string)> PairAsync(string host, int port = 8083)
		{
			// This is the embedded PKCS#12 that _lapBytes holds, loaded without a password and
			// presented as the TLS client certificate.
			var clientCert = new X509Certificate2(_lapBytes);
			var tcpClient = new TcpClient();
			await tcpClient.ConnectAsync(host, port);
			await using var networkStream = tcpClient.GetStream();

			var sslStream = new SslStream(networkStream, false);
			// Only TLS 1.2 is offered, and the callback returns true, so the device's certificate
			// is accepted whatever policy errors it has.
			await sslStream.AuthenticateAsClientAsync(new SslClientAuthenticationOptions
			{
				TargetHost = "",
				ClientCertificates = new X509Certificate2Collection { clientCert },
				RemoteCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true,
				EnabledSslProtocols = SslProtocols.Tls12
			});

			// Reads go through this buffered reader, but writes go straight to sslStream. Each
			// exchange is one newline-terminated JSON message.
			using var reader = new StreamReader(sslStream);
			string? messageText = await reader.ReadLineAsync();
			if (messageText == null)
				throw new Exception("No data received from the device during pairing.");

			var message = JsonConvert.DeserializeObject<LapPermissionMessage>(messageText);
			if (message == null)
				throw new Exception("Failed to deserialize permission message.");

			// The device must report PhysicalAccess in its first message; otherwise pairing stops
			// before any key is generated.
			if (!message.Body.Status.Permissions.Contains("PhysicalAccess"))
				throw new Exception("Pairing failed: PhysicalAccess permission not granted.");

			var rsa = new RSACryptoServiceProvider(2048);
			// Keeps the generated key from being stored in a persistent CSP key container; it
			// exists only in this object until exported below.
			rsa.PersistKeyInCsp = false;

			string pairRequestString = CreatePairRequest(rsa);
			await sslStream.WriteAsync(Encoding.UTF8.GetBytes(pairRequestString));

			messageText = await reader.ReadLineAsync();
			// A missing second line becomes "", and the ?. chain sends a null result or a missing
			// certificate into the exception below.
			var pairResponse = JsonConvert.DeserializeObject<AssociationSigningResult>(messageText ?? "");
			if (pairResponse?.Body.SigningResult.Certificate == null)
				throw new Exception("Pairing failed: Invalid response from device.");

			// The private key never leaves this process; only the signing request built from it is
			// sent to the device.
			string keyPem = BytesToPem(rsa.ExportPkcs8PrivateKey(), "PRIVATE KEY");
			return (pairResponse.Body.SigningResult.Certificate, keyPem);
		}

		public static async Task WriteP12ToFileAsync(byte[] pfxBytes, string filePath)
		{
			// Overwrites any existing file at filePath.
			await File.WriteAllBytesAsync(filePath, pfxBytes);
		}

		/// <summary>
		/// Writes the Base64 of the bytes in lines of at most 64 characters between BEGIN/END
		/// markers. For example, 100 bytes give 136 Base64 characters, written as lines of 64, 64
		/// and 8.
		/// </summary>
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
			// The request is signed with SHA-256 and PKCS#1 v1.5 padding by the same key whose
			// public half it carries.
			var request = new CertificateRequest("CN=homebridge-belridor-caseta-leap", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			byte[] csr = request.CreateSigningRequest();
			string csrPem = BytesToPem(csr, "CERTIFICATE REQUEST");
			// The PEM text is wrapped in a CsrRequest and serialized with Newtonsoft.Json.
			var csrRequest = new CsrRequest(csrPem);
			string json = JsonConvert.SerializeObject(csrRequest);
			// The trailing newline ends the message, which matches the line-by-line ReadLineAsync
			// framing used for the device's replies.
			return json + "\n";
		}

		// PKCS#12 client certificate (with private key) presented during pairing: a self-signed RSA
		// certificate of this project's own making ("CN=BradeMex.NET pairing client", valid until
		// 2046), generated once with OpenSSL and embedded here, with an empty password.
		private static byte[] _lapBytes = Convert.FromBase64String(
			"MIIJ/wIBAzCCCbUGCSqGSIb3DQEHAaCCCaYEggmiMIIJnjCCBBIGCSqGSIb3DQEHBqCCBAMwggP/AgEAMIID+AYJKoZIhvcNAQcBMFcGCSqGSIb3DQEFDTBKMCkGCSqGSIb3DQEFDDAcBAi26faLnq8owQICCAAwDAYIKoZIhvcNAgkFADAdBglghkgBZQMEASoEEBGx2BQuQTF8/OF1tah3dT+AggOQBtwMWnnaImMeF9IGHgHtg0M6Mo9tuG7akGMoUQBYzY67u1Ukn9JhJBlw+5/WUnpe1CRhSikQfIuuqNaYaThJ/Sbew24ezDeCZLGABgneLYhCUyvUuESeyU1DZRUtVuWTiOgA+XePDS1Wb9p3JM83dXo2tryn4F2hFa9Iut6zCthGP5ueXgb7qgSIeT5RkEZJ3BQYTeiYM5U3VUyV/MB88YmXuvl+ANlNONdGu6q3rikUilMuS0laRe38PQPr3tkWm5KjKTfXRTKcdF5xY2CvSAdyHm4fTO/OkrgE2UvG52eq08Y8aKhEZ2OT/+mt6tI5rEv4XQnDPpvOpF7jjY+dv4fW1SChdKwt1zoY062+gAMNFJhcAB/7vcIs2kiYv/5sdCMxIFPFW7K/FWoG98oniThI824Tmh4WkM/RzS+DLWAm9/gUoEDCUqOIm7zG5y1Y/d+03yZgM6lsv1IsZJRZktRqFWCB3LEp6AqnVxX1AXe8QSsZGKiVw0HBZkpC8p8X8rMe6mlFseU6QzG4MDQ1uYIu38oJPgNgu70FD62MAti21kgzWc8gxGhuL4FZWvmtqcV5WqunqhxHIBslqrQaL4w2zYgzP8TAU5SxRvtfEWdAnkRBFq7djSxLxLFc3cJEHFTtyYFkWXBAjqprOMkI+DW+QP6yC+fRmawdVEuxuOoSZlbQFCjg4sgpR+BUPiT/G8sHXOWN/d592zfqZNC2JJTZ8D5ltiLU+4x5IABuflvle/QfL209XKccWZlOJCCuLyIpcCb9C9PpN26TEG5QCf6fPoFQBc3BrdRTDwc4GBSxQ0m9FxZQi1UpIM9nUfBAHkC8KRJCY2VoQFxEex0rgbvvJSFDwMti5QAS5yrHzvxhYR2n8mdk3VHCSAYK0wWIG2MUa8g9Uqj9704roDHyQTX4VaJ6NUfKJKG9bBaVssUrKnHdHFNninYFIKR8kv4XOP2qlmrA6/vNORnlZZYDJR7TPV3C28WYWV+dr9WjEymxruiVSj+0+E6gQdLX6zv0+gXZHrjENgHVPvnsY3OriXhfDKePPgAFw4m3JSuv5NHmN7EJMdhAgRpHx5J95uDrpNLv3hTup8RZlCIJ/me0lyY89b8wg87ba0H1j37pgVI62ORbhqdEtakJnpltqjehSOM2JlAikGfZkFeKYJfy46aYF0v+/t/UeHaZzgtZDfBuJ/oYBmi1oJhx1PKD6g6+MIIFhAYJKoZIhvcNAQcBoIIFdQSCBXEwggVtMIIFaQYLKoZIhvcNAQwKAQKgggUxMIIFLTBXBgkqhkiG9w0BBQ0wSjApBgkqhkiG9w0BBQwwHAQIqewggIjFCvUCAggAMAwGCCqGSIb3DQIJBQAwHQYJYIZIAWUDBAEqBBDU0ei35Z1BOXyhlX1Ox1pFBIIE0KWoEeaB4/aWbdCFzJIa9H5KyU/VIpHmROTiObDPy/tUT9IPHWLdZ86O5OpEauN0JT+Tl9yoVIkTN3hzmzS4OLXnEpmVOFAgNsqhXH2vX7Y6xB1QaCA3g/AOqniIk7j/tVxKh8Rl4r+gE/IdUB2Ek+P9cgVSRK1/KL1u5Jta8FsphbG3w7dpiO34mUQixgwf2X0rvunq9gawv7uTiNF7c2nQcorFKH77a57BLUxL1vTSF6j6YZYsovx6W/62Dx4LpB4Ij9HTMsJwHlwipuVed16GF6PGmTlsu4Jc7fSy3PnoILgVJoT3hQCIpDOHjC7PbUsqxiHh9Suxbd6Hjs5PkbsBWElJ4lTjl1lQmhNJQ3BZTsOKfrmVqgURYEhCvXX83ctRxsDmuctYvtdcuZE36rY0urTAP6ENkUDWJmffhwnOGhn+x1LiJgGWcvynXKgZaWqBUwSuhpkcbnqfICEjwmOJ+J7otXeutAdCESNo24khUbr+Hbtoh+yNlf9Yx2d3vbdmqLlRkSUGX2xSxfU6ODqKsZbXMTgh22FvjRGUMIACLeKl2Rqxmcnl/bcM9ldkhGURTX6MBdTBohr19ktQfljuOyx1jEwVsvoHgpzxPfNLmXgqXbEwjX9laKKlvqDpXRkgmPdnUeX2BdxgNUT7TA2zVlCY9ChdMA9N6CoJG2KQ/jn1S8k4V49zGd0rwaQusgRtBLGdTXHMfO0gy9h5GBp/uq2TuKZ3glOgEf8deVPIAI5eELknEXqJQgHE4sGV6sqKmYp9grGraoSZ45+ioc+zwIYKmcK50G8Hk+7zeSLMtNf0ZBpmCJqTgcKxi0ZEH0V/jJszEnb1z6p1EknmjuHCuxt4h1qztLDHuZtHPgZywACAU8Pke8Ggsf1TEeIz02WFnJmrZHWp5oN3/e+H2SPfusAnyUWpJsYuywKZPMMzvJL+Zr6IhgTxmaOFg7P/qU0JuoSVD0bl7pxd6Nr6RaFS6EhmrySJEYQtZRMA9F/D9d7rGpFiDWU0ZM1zfjK3IS8jqbi2oDXtWpF+1q1pS/QjawqxFizSFIGKgz7+v4rILFZUeYyurpcPox3cz9fl+hTaPOMLK3vN9/+2VAUOW3DX57I5ijgyHzogfxcY2+QwwKE3APPM9em3EIgYv3+YCw3n+WHMSdUSEE4AWr4HEHgDIGOonJXg9z0nJWUFCdWz3XFBomukbKfEN64jY7+C6sNYLe1hvhKWRVtvwD0DXZlYJNZQDxbbwsfQBBI4DB/sj8BSd5OBCpqOkHLOIvxOgW7qsujf1FkHL5rjwNQVPAujqoXr32DqbgctuHCmKC1qR3Ya9fMhb49dionn+h7WSy1QrzCDqs+/sq3/+QaE0746JIeOBy8Junb0upIOwdxpc4pSH4CzD4madK5aR+a1gXGQMj8tD4S7uB7FYJHKgQtFP3IixCNnq+jEw+sgTAZs0bO05Vtq+Qi0F6+346BOTUvPEVgz3l8h7Hqgvb5WYx7+SD1sWckki2ISMhgO3A5RZoYb4d+OuJf15BkSQu8a+NR6KjEuFEng6TXoECnuLbRCXIdvWAmbfFtIx+gg0SQjp+CJh7YrUI+9rHR1PEBGhpKNTOLuXt2zlSb2j65mpebJPTm+UjlWWp2pjni8bt8EMSUwIwYJKoZIhvcNAQkVMRYEFLcji1nJlqaQB5dQCIc9GYu4bEkeMEEwMTANBglghkgBZQMEAgEFAAQghfPjEHZbm1juYF3cBa7DxHgQRMnPkRg0ngL3V3vL+EAECFSRwxj/j0puAgIIAA==");
	}
}
