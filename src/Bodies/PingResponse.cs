/*
 * Holds the LEAP version string carried by a ping response body.
 */
namespace BradeMex.NET.Bodies;

public class PingResponse
{
    public string LEAPVersion { get; set; }
}
