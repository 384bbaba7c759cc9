/*
 * Implements IGameCenter on Android through Google Play services. initialize starts the ad and
 * Unity service managers and connects the player, and the other members forward leaderboard,
 * achievement, store and analytics requests. When a leaderboard needs a sign-in first, a handler
 * is attached to the connection event and removes itself after showing the board, so it runs once
 * per request. Package checks work the same way: the caller's callback is held in a field until
 * the result event arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;
using SA.Common.Models;

public class CGameCenterPluginManager : MonoBehaviour, IGameCenter
{
    private OnAppInstalledResult callback_app_installed;

    #region IGameCenter

    bool IGameCenter.is_signed_in()
    {
        return GooglePlayConnection.Instance.IsConnected;
    }

    void IGameCenter.initialize()
    {
        CSingletonMonobehaviour<CAdMobManager>.Instance.initialize();
        CSingletonMonobehaviour<CVideoAdManager>.Instance.initialize();

        CSingletonMonobehaviour<CUnityServiceManager>.Instance.initialize(UNITY_SERVICE.ANALYTICS);
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.initialize(UNITY_SERVICE.IN_APP_PURCHASING);

        if( GooglePlayConnection.Instance.IsConnected == false ) GooglePlayConnection.Instance.Connect();
    }

    void IGameCenter.show_leaderboard()
    {
        if (CSingletonMonobehaviour<CLeaderboardManager>.Instance.is_signed_in())
        {
            CSingletonMonobehaviour<CLeaderboardManager>.Instance.show();
        }
        else
        {
            // Attached before sign_in starts, so the boards open as soon as the connection
            // succeeds.
            GooglePlayConnection.ActionPlayerConnected += on_android_connected_for_leaderboard;
            CSingletonMonobehaviour<CLeaderboardManager>.Instance.sign_in();
        }
    }

	void IGameCenter.show_leaderboard(string id)
	{
        if (CSingletonMonobehaviour<CLeaderboardManager>.Instance.is_signed_in())
        {
            CSingletonMonobehaviour<CLeaderboardManager>.Instance.show(id);
        }
        else
        {
            // A one-shot handler like the overload without an id's, showing the requested board.
            System.Action on_connected = null;
            on_connected = () => { GooglePlayConnection.ActionPlayerConnected -= on_connected; CSingletonMonobehaviour<CLeaderboardManager>.Instance.show(id); };
            GooglePlayConnection.ActionPlayerConnected += on_connected;
            CSingletonMonobehaviour<CLeaderboardManager>.Instance.sign_in();
        }
	}

    void IGameCenter.show_achievement()
    {
        GooglePlayManager.Instance.ShowAchievementsUI();
    }

    void IGameCenter.submit_score(LEADERBOARD_TYPE type, int score)
    {
        // The int score widens to the long that sumbit_score takes.
        CLeaderboardManager.sumbit_score(type, score);
    }

    void IGameCenter.send_achievement(ACHIEVEMENT_TYPE achievement_type, int val)
    {
    }

    void IGameCenter.unlock_achievement(string id)
    {
        GooglePlayManager.Instance.UnlockAchievementById(id);
    }

    void IGameCenter.goto_market(string app_string)
    {
        // The market: scheme opens the store's details page for the given package id.
        Application.OpenURL(string.Format("market://details?id={0}", app_string));
    }

    void IGameCenter.send_analytics_event(string key, Dictionary<string, object> data)
    {
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event(key, data);
    }

    void IGameCenter.check_app_installed(string app_string, OnAppInstalledResult callback)
    {
        // Only one pending callback is kept; the handler clears its subscription before invoking
        // it.
        callback_app_installed = callback;
        AndroidNativeUtility.OnPackageCheckResult += on_android_package_check_result;
        AndroidNativeUtility.Instance.CheckIsPackageInstalled( app_string);
    }
    #endregion

    #region private
    private void on_android_connected_for_leaderboard()
    {
        GooglePlayConnection.ActionPlayerConnected -= on_android_connected_for_leaderboard;
        CSingletonMonobehaviour<CLeaderboardManager>.Instance.show();
    }

    /// <summary>
    /// Removes itself from the authentication event, then shows the boards on success or logs the
    /// error code and message.
    /// </summary>
    private void on_ios_connected_for_leaderboard(Result obj)
    {
        GameCenterManager.OnAuthFinished -= on_ios_connected_for_leaderboard;
        if (obj.IsSucceeded == true)
        {
            CSingletonMonobehaviour<CLeaderboardManager>.Instance.show();
        }
        else
        {
            Debug.LogFormat("on_ios_connected result(leaderboard) : {0}, {1}", obj.Error.Code, obj.Error.Message);
        }
    }

    private void on_android_package_check_result(AN_PackageCheckResult res)
    {
        if( res.IsSucceeded) Debug.Log( res.packageName + " is installed on this device");
        else Debug.Log( res.packageName + " is not installed on this device");

        // Unsubscribing before the callback means each check reports once, and IsSucceeded is
        // passed on as the installed flag.
        AndroidNativeUtility.OnPackageCheckResult -= on_android_package_check_result;
        callback_app_installed.Invoke(res.IsSucceeded);
    }
    #endregion
}
