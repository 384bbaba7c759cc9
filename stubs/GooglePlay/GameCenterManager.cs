// Stand-in for the Google Play plug-in's GameCenterManager (the iOS side): only the sign-in event
// that the game's code names; nothing raises it here.
using System;
using SA.Common.Models;

public class GameCenterManager
{
    public static event Action<Result> OnAuthFinished;
}
