/*
 * Checks the coin shop, the rewarded video on the result screen, banners, interstitials and
 * analytics by playing the game through Play and setting the test switches and reading the
 * counters of the store, ad and analytics libraries. result and drain take a run from the menu to
 * its result screen by stopping the traffic and taking all the remaining time. Tests that give one
 * folder to two Isolated.Run calls check what the first launch saved, such as coins, the ad flag
 * and whether first-time events repeat.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The coin shop, the rewarded video on the result screen, banners and interstitials, analytics.
/// </summary>
public class ShopAdsTests
{
    /// <summary>
    /// A run from the menu whose fuel is drained, up to the result screen.
    /// </summary>
    static Play result(Play play)
    {
        return drain(play.run("tap b_start", "frames 2"));
    }

    static Play drain(Play play)
    {
        Play.no_traffic();
        // All remaining time is taken, so three seconds cover the time-over stop and the result
        // screen.
        CGameManager.Instance.decrease_time(CGameManager.Instance.GetComponent<CStageTimeManager>().remain_time);
        return play.run("seconds 3");
    }

    static int sent(string name)
    {
        // Counts events of one name sent in this launch; a new launch counts from none again, as
        // the video test's second launch shows.
        return Analytics.SentEvents.Count(e => e.name == name);
    }

    static GoogleMobileAdBanner banner
    {
        // The banner created last; earlier ones stay in Banners.
        get { return GoogleMobileAd.Banners.Last(); }
    }

    [Fact]
    public void coin_shop_lists_the_store_rows_and_an_unpaid_purchase_grants_nothing()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu().run("tap coin/b_inapp");
            string screen = play.screen();
            Assert.DoesNotContain("[main_button]", screen);
            // Slot 2 shows the store row's title, coin amount and price.
            Assert.Contains("label slot2: A chest of 5,000 coins", screen);
            Assert.Contains("label slot2/Label: 5,000", screen);
            Assert.Contains("label slot2/b_buy/no: $0.99", screen);

            // Without a paid purchase, confirming the buy returns to the shop a second later with
            // no coins granted.
            play.run("tap slot2/b_buy");
            Assert.Contains("[popup_buy]", play.screen());
            play.run("tap exit/b_ok", "seconds 1");
            screen = play.screen();
            Assert.Contains("[inapp]", screen);
            Assert.Contains("label coin/no_coin: 0", screen);
            Assert.Equal(0, CSingleton<CUserManager>.Instance.owner.account.coin);

            // The shop's exit goes back to the screen that opened it: the menu, or the car screen.
            play.run("tap inapp/b_exit");
            Assert.Contains("[main_button]", play.screen());
            play.run("tap b_car", "tap coin/b_inapp", "tap inapp/b_exit");
            screen = play.screen();
            Assert.Contains("[car]", screen);
            Assert.DoesNotContain("[inapp]", screen);
        });
    }

    [Fact]
    public void a_paid_purchase_counts_the_coins_up_saves_them_and_a_banner_removal_drops_the_banner()
    {
        string folder = Isolated.NewFolder();
        Isolated.Run(() =>
        {
            var play = Play.menu().run("tap coin/b_inapp", "tap slot2/b_buy");
            // Only the next purchase is paid, so each buy below is paid on its own.
            UnityPurchasing.PayNextPurchaseForTest();
            play.run("tap exit/b_ok", "seconds 0.5");
            string screen = play.screen();
            Assert.Contains("[main_button]", screen);
            Assert.DoesNotContain("[inapp]", screen);
            // Half a second after the paid buy the menu is back but the coin label has not yet
            // counted up to 5,000; a second later it has.
            Assert.DoesNotContain("label coin/no_coin: 5,000", screen);
            play.run("seconds 1");
            Assert.Contains("label coin/no_coin: 5,000", play.screen());

            Assert.True(banner.IsVisible);
            // The slot 4 purchase hides and destroys the shown banner.
            play.run("tap coin/b_inapp", "tap slot4/b_buy");
            UnityPurchasing.PayNextPurchaseForTest();
            play.run("tap exit/b_ok");
            Assert.False(banner.IsVisible);
            Assert.True(banner.IsDestroyed);
        }, folder);
        Isolated.Run(() =>
        {
            // The second launch kept the coins and creates no banner, and two results in a row
            // show no interstitial.
            var play = Play.menu();
            Assert.Contains("label coin/no_coin: 5,000", play.screen());
            Assert.Empty(GoogleMobileAd.Banners);
            result(play);
            result(play.run("tap main_result/b_start", "seconds 1"));
            Assert.Equal(0, GoogleMobileAd.InterstitialShownCount);
            Assert.Empty(GoogleMobileAd.Banners);
        }, folder);
    }

    [Fact]
    public void ad_skip_flag_only_rises_and_the_passes_read_it()
    {
        Isolated.Run(() =>
        {
            Play.menu();
            var user = CSingleton<CUserManager>.Instance.owner;
            // BANNER after VIDEO leaves the stored flag at VIDEO, which passes the video but not
            // the banner; ALL passes both.
            user.set_ad_flag(RefStoreInapp.REWARD_ADV_SKIP_TYPE.VIDEO);
            user.set_ad_flag(RefStoreInapp.REWARD_ADV_SKIP_TYPE.BANNER);
            Assert.Equal((byte)RefStoreInapp.REWARD_ADV_SKIP_TYPE.VIDEO, user.account.ad_removed_flag);
            Assert.True(user.is_pass_video());
            Assert.False(user.is_pass_banner());
            user.set_ad_flag(RefStoreInapp.REWARD_ADV_SKIP_TYPE.ALL);
            Assert.True(user.is_pass_video());
            Assert.True(user.is_pass_banner());
        });
    }

    [Fact]
    public void a_finished_video_doubles_the_reward_once_and_first_watch_ad_goes_out_once()
    {
        string folder = Isolated.NewFolder();
        Isolated.Run(() =>
        {
            var play = result(Play.menu());
            int coin = CSingleton<CUserManager>.Instance.owner.account.coin;
            // The run's reward is above 0, so tripling can be seen.
            Assert.True(coin > 0);
            play.run("tap result/b_ad", "seconds 1.5");
            string screen = play.screen();
            // A finished video removes the button and leaves three times the coins on the result,
            // in the header and on disk; each watch event goes out once.
            Assert.DoesNotContain("button result/b_ad", screen);
            Assert.Contains("label result/no_coin: " + CGameUtility.convert_to_comma(coin * 3), screen);
            Assert.Contains("label coin/no_coin: " + CGameUtility.convert_to_comma(coin * 3), screen);
            Assert.Equal(coin * 3, CSingleton<CSaveFileManager>.Instance.load().account.coin);
            Assert.Equal(1, sent("every_watch_ad"));
            Assert.Equal(1, sent("first_watch_ad"));
        }, folder);
        Isolated.Run(() =>
        {
            // Same folder: the second launch's video sends every_watch_ad but not first_watch_ad.
            result(Play.menu()).run("tap result/b_ad", "seconds 1.5");
            Assert.Equal(1, sent("every_watch_ad"));
            Assert.Equal(0, sent("first_watch_ad"));
        }, folder);
    }

    [Fact]
    public void a_skipped_or_failed_video_gives_nothing_and_leaves_the_button()
    {
        Isolated.Run(() =>
        {
            var play = result(Play.menu());
            int coin = CSingleton<CUserManager>.Instance.owner.account.coin;
            string before = play.screen();
            // A skipped and then a failed video leave the screen as it was, button included, and
            // the coins unchanged; one every_no_ad event is counted across the two.
            Advertisement.TestResult = ShowResult.Skipped;
            play.run("tap result/b_ad", "seconds 1.5");
            Assert.Equal(before, play.screen());
            Advertisement.TestResult = ShowResult.Failed;
            play.run("tap result/b_ad", "seconds 1.5");
            Assert.Equal(before, play.screen());
            Assert.Contains("button result/b_ad", before);
            Assert.Equal(coin, CSingleton<CUserManager>.Instance.owner.account.coin);
            Assert.Equal(1, sent("every_no_ad"));
            Assert.Equal(0, sent("every_watch_ad"));
        });
    }

    [Fact]
    public void video_networks_are_tried_in_order_and_none_ready_shows_nothing()
    {
        Isolated.Run(() =>
        {
            var play = result(Play.menu());
            // With Unity Ads unavailable Vungle plays, but its view is not completed, which counts
            // an every_no_ad.
            Advertisement.TestAvailable = false;
            Vungle.TestCompletedView = false;
            play.run("tap result/b_ad", "seconds 1.5");
            Assert.Contains(play.log, line => line.StartsWith("[Vungle] playing"));
            Assert.Equal(1, sent("every_no_ad"));

            // With Vungle also unavailable AdColony shows without completing, a second
            // every_no_ad.
            Vungle.TestAvailable = false;
            AdColony.TestAdShown = false;
            play.run("tap result/b_ad", "seconds 1.5");
            Assert.Contains(play.log, line => line.StartsWith("[AdColony] showing"));
            Assert.Equal(2, sent("every_no_ad"));

            // With no network available nothing is logged and the button stays.
            AdColony.TestAvailable = false;
            int lines = play.log.Count;
            play.run("tap result/b_ad", "seconds 1.5");
            Assert.Equal(lines, play.log.Count);
            Assert.Contains("button result/b_ad", play.screen());
        });
    }

    [Fact]
    public void with_the_video_pass_the_reward_comes_without_an_ad()
    {
        Isolated.Run(() =>
        {
            var play = result(Play.menu());
            int coin = CSingleton<CUserManager>.Instance.owner.account.coin;
            // The video pass is set after the result; the tap then triples the coins with no Unity
            // Ads show and no watch event.
            CSingleton<CUserManager>.Instance.owner.set_ad_flag(RefStoreInapp.REWARD_ADV_SKIP_TYPE.VIDEO);
            play.run("tap result/b_ad", "seconds 1.5");
            Assert.DoesNotContain(play.log, line => line.StartsWith("[Unity Ads] showing"));
            Assert.DoesNotContain("button result/b_ad", play.screen());
            Assert.Equal(coin * 3, CSingleton<CUserManager>.Instance.owner.account.coin);
            Assert.Equal(0, sent("every_watch_ad"));
        });
    }

    [Fact]
    public void banner_shows_on_the_menu_and_result_hides_in_a_run_and_every_second_result_shows_an_interstitial()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu();
            // The banner is loaded and shown on the menu, hidden once a run starts and shown again
            // on the result; the first result shows no interstitial.
            Assert.True(banner.IsLoaded);
            Assert.True(banner.IsVisible);
            play.run("tap b_start", "frames 2");
            Assert.False(banner.IsVisible);
            drain(play);
            Assert.True(banner.IsVisible);
            Assert.Equal(0, GoogleMobileAd.InterstitialShownCount);

            // In the second run no banner is visible, and its result shows the first interstitial
            // and has another ready.
            play.run("tap main_result/b_start", "seconds 1", "tap b_start", "frames 2");
            Assert.DoesNotContain(GoogleMobileAd.Banners, shown => shown.IsVisible);
            drain(play);
            Assert.Contains("[main_result]", play.screen());
            Assert.Equal(1, GoogleMobileAd.InterstitialShownCount);
            Assert.True(GoogleMobileAd.IsInterstitialReady);
        });
    }
}
