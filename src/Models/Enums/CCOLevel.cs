/*
 * Two CCO levels: Closed is 0 and the default, and Open is 1.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum CCOLevel
    {
        Closed = 0,
        Open
    }
}
