/*
 * Request and response kinds for messages; Unknown is 0, and ReadResponse (5) is numbered before
 * ReadRequest (6).
 */
namespace BradeMex.NET.Models.Enums
{
    public enum CommuniqueType
    {
        Unknown = 0,
        CreateRequest,
        CreateResponse,
        UpdateRequest,
        UpdateResponse,
        ReadResponse,
        ReadRequest,
        SubscribeRequest,
        SubscribeResponse,
        UnsubscribeRequest,
        UnsubscribeResponse,
        ExceptionResponse
    }
}
