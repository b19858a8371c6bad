/*
 * Carries one complete message line, without its CRLF, from the TCP client to its subscribers.
 */
namespace BradeMex.NET.Transport.Data;

public class MessageRecievedEventArgs(string message)
{
    public string Message { get; set; } = message;
}
