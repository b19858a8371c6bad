/*
 * Pairing request sent as an Execute to /pair with client tag "get-cert". It carries the given CSR
 * text together with the default device UID, display name and Admin role set below.
 */
namespace BradeMex.NET;

public class CsrRequest(string csrText)
{
    /// <summary>
    /// The object initializer sets CSR on the InnerParameters instance that Parameters' own
    /// initializer already created.
    /// </summary>
    public InnerBody Body { get; set; } = new() { Parameters = { CSR = csrText } };
    public InnerHeader Header { get; set; } = new();

    public class InnerBody
    {
        public string CommandType { get; set; } = "CSR";
        public InnerParameters Parameters { get; set; } = new();

        public class InnerParameters
        {
            public string CSR { get; set; }
            public string DeviceUID { get; set; } = "000000000000";
            public string DisplayName { get; set; } = "Homebridge";
            public string Role { get; set; } = "Admin";
        }
    }

    public class InnerHeader
    {
        public string ClientTag { get; set; } = "get-cert";
        public string RequestType { get; set; } = "Execute";
        public string Url { get; set; } = "/pair";
    }
}
