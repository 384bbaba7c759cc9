/*
 * Implements IGameCenter with members that do nothing: is_signed_in always returns false, and only
 * goto_market has an effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class CDummyGameCenterPluginManager : MonoBehaviour , IGameCenter
{
    bool IGameCenter.is_signed_in()
    {
        return false;
    }
    void IGameCenter.initialize()
    {
    }
    void IGameCenter.show_leaderboard()
    {
    }
    void IGameCenter.show_leaderboard( string id )
    {
    }
    void IGameCenter.show_achievement()
    {
    }
    void IGameCenter.submit_score( LEADERBOARD_TYPE type , int score )
    {
    }
    void IGameCenter.send_achievement( ACHIEVEMENT_TYPE achievement_type, int val)
    {
    }
    void IGameCenter.unlock_achievement( string id )
    {
    }
    void IGameCenter.goto_market( string app_string )
    {
        // Formats the app id into a market details URI and passes it to Application.OpenURL.
        Application.OpenURL( string.Format( "market://details?id={0}" , app_string ) );
    }
    void IGameCenter.send_analytics_event( string key , Dictionary<string,object> data )
    {
    }
    /// <summary>
    /// The callback is never invoked, so a caller waiting on it gets no answer.
    /// </summary>
    void IGameCenter.check_app_installed( string app_string , OnAppInstalledResult callback )
    {
    }
}
