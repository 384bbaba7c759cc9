// Stand-in for the Google Play plug-in's GooglePlayResult and GP_SpanshotLoadResult: whether a
// request succeeded, a message, and for snapshot requests the snapshot.
public class GooglePlayResult
{
    public bool IsSucceeded { get; private set; }
    public string Message { get; private set; }

    public GooglePlayResult(bool succeeded, string message)
    {
        IsSucceeded = succeeded;
        Message = message;
    }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_Snapshot Snapshot { get; private set; }

    public GP_SpanshotLoadResult(bool succeeded, string message, GP_Snapshot snapshot) : base(succeeded, message)
    {
        Snapshot = snapshot;
    }
}
