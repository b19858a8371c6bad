namespace BradeMex.NET;

/// <summary>
/// Hands out the client tags that match replies and subscription events to their requests.
/// </summary>
public class ClientTagManager
{
    private long _lastId;

    /// <summary>
    /// Each call gives a tag never handed out before, so a tag that a subscription keeps after
    /// its request returns never comes back for another request. Safe from several threads.
    /// </summary>
    public string GetNextId()
    {
        return Interlocked.Increment(ref _lastId).ToString();
    }

    /// <summary>
    /// Called for every tag once its reply arrives, fixed subscriber tags included. Tags are not
    /// reused, since a subscription may still be bound to the tag, so there is nothing to free.
    /// </summary>
    public void ReleaseId(string clientTag)
    {
    }
}
