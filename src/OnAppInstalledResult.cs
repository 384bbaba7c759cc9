/// <summary>
/// Answer of IGameCenter.check_app_installed: true when the app is installed.
/// </summary>
public delegate void OnAppInstalledResult(bool result);
