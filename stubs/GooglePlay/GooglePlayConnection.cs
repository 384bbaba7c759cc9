// Stand-in for the Google Play plug-in's GooglePlayConnection: sign-in succeeds at once and
// raises ActionPlayerConnected.
using System;
using SA.Common.Pattern;

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected;

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        if (IsConnected)
        {
            return;
        }

        IsConnected = true;
        if (ActionPlayerConnected != null)
        {
            ActionPlayerConnected();
        }
    }

    public void Disconnect()
    {
        IsConnected = false;
    }
}
