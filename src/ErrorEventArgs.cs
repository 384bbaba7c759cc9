/// <summary>
/// Adds an error message to the request code and permission of CheckEventArgs.
/// </summary>
public class ErrorEventArgs : CheckEventArgs
{
    public string message { get; set; }
}
