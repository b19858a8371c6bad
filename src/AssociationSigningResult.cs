/*
 * Deserialization shape for a pairing reply: a body holding the signed client certificate and the
 * root certificate, and a header with client tag, content type and status code.
 */
namespace BradeMex.NET;

public class AssociationSigningResult
{
    public InnerBody Body { get; set; }
    public InnerHeader Header { get; set; }

    public class InnerBody
    {
        public InnerSigningResult SigningResult { get; set; }

        public class InnerSigningResult
        {
            public string Certificate { get; set; }
            public string RootCertificate { get; set; }
        }
    }

    public class InnerHeader
    {
        public string ClientTag { get; set; }
        public string ContentType { get; set; }
        public string StatusCode { get; set; }
    }
}
