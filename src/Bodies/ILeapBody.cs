/*
 * Contract for message bodies that expose a list of unsigned IDs.
 */
namespace BradeMex.NET.Bodies
{
    public interface ILeapBody
    {
        List<uint> Ids { get; }
    }
}
