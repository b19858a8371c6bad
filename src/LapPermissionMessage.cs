/*
 * Deserialization shape for a reply listing permission strings in its body status, with content
 * type and status code in the header.
 */
namespace BradeMex.NET;

public class LapPermissionMessage
{
    public InnerBody Body { get; set; }
    public InnerHeader Header { get; set; }

    public class InnerBody
    {
        public InnerStatus Status { get; set; }

        public class InnerStatus
        {
            public List<string> Permissions { get; set; }
        }
    }

    public class InnerHeader
    {
        public string ContentType { get; set; }
        public string StatusCode { get; set; }
    }

}
