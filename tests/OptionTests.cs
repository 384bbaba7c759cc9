/*
 * Drives the game through Play in isolated launches to check the options screen, the sounds that
 * follow the menus and the run, and the cloud save. Helpers read a sound's AudioSource by id, run
 * frames until a sound plays, read the account back from the save file, and tell whether bloom and
 * hard shadows are both on. A test that gives one folder to two Isolated.Run calls shares the save
 * between them, so the second launch starts from what the first one saved. The conflict test
 * builds save payloads with profile and hands them to GooglePlaySavedGamesManager as snapshots
 * under one name.
 */
using System.Text;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// The options screen, the sounds it drives and follows, and the cloud save.
/// </summary>
public class OptionTests
{
    const string SNAPSHOT = "mmiracle_userinfo_001";

    static AudioSource sound(string id)
    {
        return CSoundUtility.get_source(id);
    }

    /// <summary>
    /// Runs frames until the sound plays, as long as a few seconds of driving.
    /// </summary>
    static bool heard(Play play, string id)
    {
        // Checks before each frame and gives up after 600 frames, so a sound that never starts
        // fails the assertion instead of looping forever; a sound already playing returns true
        // with no frame run.
        for (int i = 0; i < 600 && !sound(id).isPlaying; i++)
        {
            play.run("frames 1");
        }
        return sound(id).isPlaying;
    }

    static CUserSaveData saved()
    {
        // Loads the account from the save file rather than from memory, so assertions on it show
        // the value reached disk.
        return CSingleton<CSaveFileManager>.Instance.load().account;
    }

    static bool quality_on()
    {
        // Quality reads as on only when the main camera's bloom is enabled and the first light
        // found casts hard shadows; either one alone reads as off.
        return Camera.main.GetComponent<BloomOptimized>().enabled && Object.FindObjectOfType<Light>().shadows == LightShadows.Hard;
    }

    static byte[] profile(int coin, RefStoreInapp.REWARD_ADV_SKIP_TYPE ad_flag)
    {
        // A fresh user carries only the given coins and ad flag, and its save text is encoded as
        // UTF-8 bytes, the form the snapshot calls take.
        var user = new CUser();
        user.account.coin = coin;
        user.set_ad_flag(ad_flag);
        return Encoding.UTF8.GetBytes(CSingleton<CSaveFileManager>.Instance.make_savedata(user));
    }

    [Fact]
    public void options_toggle_and_save_music_effects_and_quality()
    {
        string folder = Isolated.NewFolder();
        Isolated.Run(() =>
        {
            // A fresh save starts with music and effects on and quality off, as the button names,
            // the 0.5 music volume and the quality check show.
            var play = Play.menu().run("tap b_option");
            string screen = play.screen();
            Assert.Contains("button exit/b_bgm\n", screen);
            Assert.Contains("button exit/b_effect\n", screen);
            Assert.Contains("button exit/b_quality_gray\n", screen);
            Assert.Equal(0.5f, sound("bgm_main").volume);
            Assert.False(quality_on());

            play.run("tap b_bgm", "tap b_effect", "tap b_quality_gray");
            screen = play.screen();
            Assert.Contains("button exit/b_bgm_gray\n", screen);
            Assert.Contains("button exit/b_effect_gray\n", screen);
            Assert.Contains("button exit/b_quality\n", screen);
            // Each tap is saved at once, 0 for off and 1 for on; muting is checked on the shop
            // music and the crash sound, not only on what is playing, and on NGUI's own sound
            // volume.
            Assert.Equal(new[] { 0, 0, 1 }, new[] { saved().option_bgm, saved().option_effect_sound, saved().option_quality });
            Assert.Equal(0f, sound("bgm_shop").volume);
            Assert.Equal(0f, sound("fx_crash").volume);
            Assert.Equal(0f, NGUITools.soundVolume);
            Assert.True(quality_on());

            // Music back on restores the 0.5 volume, so the second launch below starts with music
            // on, effects off and quality on.
            play.run("tap b_bgm_gray");
            Assert.Contains("button exit/b_bgm\n", play.screen());
            Assert.Equal(0.5f, sound("bgm_main").volume);
            Assert.Equal(1, saved().option_bgm);
        }, folder);
        Isolated.Run(() =>
        {
            var play = Play.menu().run("tap b_option");
            string screen = play.screen();
            Assert.Contains("button exit/b_bgm\n", screen);
            Assert.Contains("button exit/b_effect_gray\n", screen);
            Assert.Contains("button exit/b_quality\n", screen);
            // The drive sound follows the saved effects setting and is muted.
            Assert.Equal(0f, sound("fx_drive").volume);
            Assert.True(quality_on());

            play.run("tap b_quality");
            Assert.Contains("button exit/b_quality_gray\n", play.screen());
            Assert.Equal(LightShadows.None, Object.FindObjectOfType<Light>().shadows);
            play.run("tap b_exit");
            Assert.Contains("[main_button]", play.screen());
            // Quality turned off carries into the run scene: its main camera starts with bloom
            // disabled.
            play.run("tap b_start", "frames 2");
            Assert.Equal("Main Camera", Camera.main.name);
            Assert.False(Camera.main.GetComponent<BloomOptimized>().enabled);
        }, folder);
    }

    [Fact]
    public void sounds_follow_the_shop_and_the_run()
    {
        Isolated.Run(() =>
        {
            // The car screen plays the shop music; starting a run stops it and plays the main
            // music and the drive sound.
            var play = Play.menu().run("tap b_car");
            Assert.True(sound("bgm_shop").isPlaying);
            play.run("tap car/b_exit", "tap b_start", "frames 2");
            Assert.False(sound("bgm_shop").isPlaying);
            Assert.True(sound("bgm_main").isPlaying);
            Assert.True(sound("fx_drive").isPlaying);

            // With traffic stopped, only the two items spawned here in lane 1 reach the car: row
            // 21 is followed by the item sound and row 10 by the crash sound.
            Play.no_traffic();
            var spawn = CGameManager.Instance.SpawnManager;
            spawn.spawn(1, RefItem.find(21), 0f, false);
            Assert.True(heard(play, "fx_item"));
            spawn.spawn(1, RefItem.find(10), 0f, false);
            Assert.True(heard(play, "fx_crash"));

            // A booster starts both the boost and the siren sounds, and the siren is over within
            // six seconds.
            CGameManager.Instance.request_booster();
            Assert.True(sound("fx_boost").isPlaying);
            Assert.True(sound("fx_siren").isPlaying);
            play.run("seconds 6");
            Assert.False(sound("fx_siren").isPlaying);

            // Taking 999 seconds empties the fuel; three seconds later the result screen is up and
            // the drive sound has stopped.
            CGameManager.Instance.decrease_time(999f);
            play.run("seconds 3");
            Assert.Contains("[main_result]", play.screen());
            Assert.False(sound("fx_drive").isPlaying);
        });
    }

    [Fact]
    public void upload_saves_the_profile_and_download_brings_it_back()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu().run("tap b_option");
            // The upload button is pressed with SendMessage and no frame run, so the loading
            // screen can be seen before the next frame replaces it with the upload popup.
            var upload = CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.OPTION).transform.Find("exit/b_upload").gameObject;
            upload.SendMessage("OnPress", true);
            Assert.Contains("[loading]", play.screen());
            play.run("frames 1");
            Assert.DoesNotContain("[loading]", play.screen());
            Assert.Contains("[popup_upload]", play.screen());
            play.run("tap b_cancel");
            Assert.Contains("[main_button]", play.screen());

            // key G comes before the download, and the last test shows it leaves 10000 coins;
            // reading 0 both in memory and on disk shows the download brought the uploaded profile
            // back.
            play.run("key G", "tap b_option", "tap b_download", "frames 1");
            Assert.Contains("[popup_download]", play.screen());
            Assert.Equal(0, CSingleton<CUserManager>.Instance.owner.account.coin);
            Assert.Equal(0, saved().coin);
            // Cancelling the popup reloads into the menu, whose coin label shows the downloaded 0.
            play.run("tap b_cancel", "frames 2");
            Assert.Contains("label coin/no_coin: 0", play.screen());

            // The reloaded scene's run takes the siren and steers as a first one does.
            play.run("seconds 3", "tap b_start", "frames 2");
            Play.no_traffic();
            play.run("seconds 3", "tap siren_on", "seconds 10");
            // After ten seconds of siren the car holds 40 to 41 with the camera about 3 high, one
            // left tap brings it to the -2.5 lane, and no exception was logged.
            Assert.InRange(Play.car.get_current_speed(), 40f, 41f);
            Assert.InRange(Camera.main.transform.position.y, 2.9f, 3.1f);
            play.run("tap left", "seconds 2");
            Assert.Equal(-2.5f, Play.car.transform.position.x, 2);
            Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
        });
    }

    [Fact]
    public void a_conflict_is_resolved_to_the_newer_snapshot()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu().run("tap b_option", "tap b_upload", "tap b_cancel");
            // A conflicting snapshot with the largest timestamp, 777 coins and the ALL ad flag
            // wins on download: 777 coins are saved and the one banner is destroyed.
            GooglePlaySavedGamesManager.Instance.PutConflictingSnapshot(SNAPSHOT, "newer", profile(777, RefStoreInapp.REWARD_ADV_SKIP_TYPE.ALL), long.MaxValue);
            play.run("tap b_option", "tap b_download", "frames 2");
            Assert.Contains("[popup_download]", play.screen());
            Assert.Equal(777, saved().coin);
            Assert.True(Assert.Single(GoogleMobileAd.Banners).IsDestroyed);

            play.run("tap b_cancel", "frames 2", "key G");
            // This conflicting snapshot has timestamp 0 and 555 coins, so even after key G the
            // download keeps the 777 profile.
            GooglePlaySavedGamesManager.Instance.PutConflictingSnapshot(SNAPSHOT, "older", profile(555, RefStoreInapp.REWARD_ADV_SKIP_TYPE.NONE), 0L);
            play.run("tap b_option", "tap b_download", "frames 2");
            Assert.Equal(777, saved().coin);
        });
    }

    [Fact]
    public void signed_out_upload_and_download_only_sign_in()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu();
            // Signed out, tapping upload only signs back in: the connection is up again and no
            // upload popup follows.
            CSingletonMonobehaviour<CLeaderboardManager>.Instance.sign_out();
            play.run("tap b_option", "tap b_upload", "frames 2");
            Assert.True(GooglePlayConnection.Instance.IsConnected);
            Assert.DoesNotContain("[popup_upload]", play.screen());

            CSingletonMonobehaviour<CLeaderboardManager>.Instance.sign_out();
            // Download, opened from the options screen shown directly, likewise only reconnects
            // and logs no line starting with android_.
            CGameOptionUI.show();
            play.run("tap b_download", "frames 2");
            Assert.True(GooglePlayConnection.Instance.IsConnected);
            Assert.DoesNotContain(play.log, line => line.StartsWith("android_"));
        });
    }

    [Fact]
    public void a_failed_save_or_load_or_no_snapshot_returns_to_the_menu()
    {
        Isolated.Run(() =>
        {
            // With no snapshot uploaded yet, download returns to the menu and the 10000 coins from
            // key G stay.
            var play = Play.menu().run("key G", "tap b_option", "tap b_download", "frames 2");
            Assert.Contains("[main_button]", play.screen());
            Assert.Equal(10000, CSingleton<CUserManager>.Instance.owner.account.coin);

            // With saved games unavailable, upload and download each go back to the menu, no
            // loading screen stays up, the saved 10000 coins remain and no exception is logged.
            GooglePlaySavedGamesManager.TestAvailable = false;
            play.run("tap b_option", "tap b_upload");
            Assert.Contains("[main_button]", play.screen());
            Assert.DoesNotContain("[loading]", play.screen());
            play.run("tap b_option", "tap b_download");
            Assert.Contains("[main_button]", play.screen());
            Assert.Equal(10000, saved().coin);
            Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
        });
    }
}
