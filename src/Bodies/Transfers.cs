/*
 * Holds an unsigned 16-bit transfer count that starts at zero.
 */
namespace BradeMex.NET.Bodies;

public class Transfers
{
    public Transfers()
    {
        Count = 0;
    }

    public ushort Count { get; set; }
}
