/*
 * Drives the car shop through Play scripts of taps, drags and waits, then checks the rendered
 * screen text, the shop's slot components and the saved account after each step. Each test runs
 * inside Isolated.Run, so coins and owned cars start fresh unless a save folder is shared between
 * runs. The helpers look up the live shop list, the slot the centring component reports, the
 * driven car's model and the account on each call. They only give answers once the shop or menu is
 * open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The car shop (CUpgradeUI), opened from the main menu's b_car: browse, buy, play or leave.
/// </summary>
public class CarShopTests
{
    /// <summary>
    /// Slots come back in hierarchy order, which the tests expect to be car 1, 2, 3.
    /// </summary>
    static CCharacterShopSlot[] slots()
    {
        return Object.FindObjectOfType<CCharacterShopList>().GetComponentsInChildren<CCharacterShopSlot>();
    }

    static CCharacterShopSlot centred()
    {
        // Every caller runs "seconds 1" after opening or dragging before reading this, so the
        // centring has settled.
        return Object.FindObjectOfType<UICenterOnChild>().centeredObject.GetComponent<CCharacterShopSlot>();
    }

    static string driven_model()
    {
        // The name of the object holding the wheel manager, e.g. "police_car_02(Clone)", tells
        // which model the player drives.
        return Play.car.GetComponentInChildren<CCharacterWheelManager>().name;
    }

    static CUserSaveData account
    {
        get { return CSingleton<CUserManager>.Instance.owner.account; }
    }

    static Play shop_with_coins()
    {
        // "key G" grants 10,000 coins, enough for car 2 at 500 and car 3 at 1,500.
        return Play.menu().run("key G", "tap b_car", "seconds 1");
    }

    [Fact]
    public void b_car_shows_every_car_centred_on_the_driven_one_with_its_stats()
    {
        Isolated.Run(() =>
        {
            // The second opening borrows the player's own model, whose wheels were turning.
            var play = Play.menu().run("tap b_car", "seconds 1", "tap b_exit", "tap b_car", "seconds 1");
            string screen = play.screen();
            Assert.Contains("[car]", screen);
            // With only the starter car owned, the shop reports 1 of 3 cars and a +5% gas bonus;
            // owning two raises it to +10%.
            Assert.Contains("label no/have: 1\n  label no/all: 3\n  label gas/Label: +5%", screen);
            // b_play instead of b_buy marks car 1 as already owned.
            Assert.Contains("sprite life/icon3\n  sprite siren/icon1\n  sprite siren/icon2\n  sprite speed/icon1\n  sprite speed/icon2: 67%\n  button b_play", screen);

            var all = slots();
            Assert.Equal(new[] { 1, 2, 3 }, all.Select(s => s.refcharacter.refitem.idx));
            // Each slot's display model sits under its "offset" child and is drawn on the
            // UI_OVER_3D layer.
            Assert.Equal(new[] { "police_car_01(Clone)", "police_car_02(Clone)", "police_car_03(Clone)" }, all.Select(s => s.transform.Find("offset").GetChild(0).name));
            Assert.All(all, s => Assert.Equal(LayerMask.NameToLayer("UI_OVER_3D"), s.transform.Find("offset").GetChild(0).gameObject.layer));
            Assert.Same(all[0], centred());
            // The centred slot is scaled to 1.2 and the others stay at 1.
            Assert.Equal(new[] { 1.2f, 1f, 1f }, all.Select(s => s.transform.localScale.x));

            var wheels = all.SelectMany(s => s.GetComponentsInChildren<Transform>()).Where(t => t.name.StartsWith("wheel")).ToArray();
            var before = wheels.Select(t => t.localRotation).ToArray();
            play.run("seconds 1");
            // Twelve wheels across the three display models keep their rotations through a further
            // second, so the shop models do not turn their wheels.
            Assert.Equal(12, wheels.Length);
            Assert.Equal(before, wheels.Select(t => t.localRotation));
        });
    }

    [Fact]
    public void dragging_centres_the_next_car_and_its_stats_and_price_follow()
    {
        Isolated.Run(() =>
        {
            // A 300-pixel drag to the left moves the centre one slot on, from car 1 to car 2.
            var play = Play.menu().run("tap b_car", "seconds 1", "drag Scroll Zone -300 0", "seconds 1");
            string screen = play.screen();
            Assert.Contains("sprite life/icon4\n  sprite siren/icon1", screen);
            // Car 2 is not owned, so b_buy with its price of 500 replaces b_play.
            Assert.Contains("sprite speed/icon3\n  sprite speed/icon4: 33%\n  button b_buy\n  label b_buy/txt: 500\n", screen);
            Assert.DoesNotContain("b_play", screen);
            Assert.Equal(2, centred().refcharacter.refitem.idx);
            Assert.Equal(new[] { 1f, 1.2f, 1f }, slots().Select(s => s.transform.localScale.x));

            // Car 3 stays locked until car 2 is bought; its unlock button only shows the cost.
            play.run("drag Scroll Zone -300 0", "seconds 1");
            screen = play.screen();
            Assert.Contains("sprite speed/icon5\n  label b_unlock/txt: 1,500\n", screen);
            Assert.DoesNotContain("b_buy", screen);
            Assert.Equal(3, centred().refcharacter.refitem.idx);

            // A 600-pixel drag to the right moves back two slots, to car 1.
            play.run("drag Scroll Zone 600 0", "seconds 1");
            Assert.Contains("button b_play", play.screen());
            Assert.Equal(1, centred().refcharacter.refitem.idx);
        });
    }

    [Fact]
    public void buying_without_enough_coins_offers_the_coin_shop()
    {
        Isolated.Run(() =>
        {
            // The account starts with 0 coins, so car 2 at 500 cannot be paid for.
            var play = Play.menu().run("tap b_car", "seconds 1", "drag Scroll Zone -300 0", "seconds 1", "tap b_buy");
            Assert.Contains("[popup_buy]", play.screen());
            play.run("tap b_cancel");
            Assert.DoesNotContain("[popup_buy]", play.screen());

            // Confirming without coins swaps popup_buy for popup_coin; cancelling that leaves
            // coins and inventory unchanged.
            play.run("tap b_buy", "tap b_ok");
            string screen = play.screen();
            Assert.DoesNotContain("[popup_buy]", screen);
            Assert.Contains("[popup_coin]", screen);
            play.run("tap b_cancel");
            Assert.DoesNotContain("[popup_coin]", play.screen());
            Assert.Equal(0, account.coin);
            Assert.Equal(new[] { 1 }, account.char_inventory.characters);

            // Accepting popup_coin leads on to the in-app purchase screen.
            play.run("tap b_buy", "tap b_ok", "tap popup_coin/exit/b_ok");
            screen = play.screen();
            Assert.DoesNotContain("[popup_coin]", screen);
            Assert.Contains("[inapp]", screen);
        });
    }

    [Fact]
    public void a_bought_car_is_owned_driven_and_centred_at_the_next_visit()
    {
        Isolated.Run(() =>
        {
            // 10,000 coins minus car 2's 500 leaves the 9,500 checked below, and buying also makes
            // car 2 the driven car.
            var play = shop_with_coins().run("drag Scroll Zone -300 0", "seconds 1", "tap b_buy", "tap b_ok");
            string screen = play.screen();
            Assert.DoesNotContain("[popup_buy]", screen);
            Assert.Contains("label no/have: 2\n  label no/all: 3\n  label gas/Label: +10%", screen);
            Assert.Contains("button b_play", screen);
            Assert.DoesNotContain("b_buy", screen);
            Assert.Contains("label coin/no_coin: 9,500", screen);
            Assert.Equal(new[] { 1, 2 }, account.char_inventory.characters);
            Assert.Equal(2, account.char_inventory.activated_character);

            // b_exit leaves with the equipped car, whichever slot is centred.
            play.run("drag Scroll Zone 300 0", "seconds 1", "tap b_exit");
            Assert.Contains("[main_button]", play.screen());
            Assert.Equal("police_car_02(Clone)", driven_model());

            // On reopening, the shop centres and enlarges the driven car 2 rather than car 1.
            play.run("tap b_car", "seconds 1");
            Assert.Equal(2, centred().refcharacter.refitem.idx);
            Assert.Equal(new[] { 1f, 1.2f, 1f }, slots().Select(s => s.transform.localScale.x));
            Assert.Contains("sprite life/icon4\n  sprite siren/icon1", play.screen());
        });
    }

    [Fact]
    public void b_play_drives_the_centred_car_and_keeps_it_after_a_restart()
    {
        // Both runs get the same folder, so the second reads what the first saved, as after a
        // restart.
        string folder = Isolated.NewFolder();
        Isolated.Run(() =>
        {
            // With car 2 owned, the next drag reaches car 3, now offered through b_buy for 1,500.
            var play = shop_with_coins().run("drag Scroll Zone -300 0", "seconds 1", "tap b_buy", "tap b_ok", "drag Scroll Zone -300 0", "seconds 1");
            Assert.Contains("button b_buy\n  label b_buy/txt: 1,500\n", play.screen());
            // Buying car 3 leaves 9,500 − 1,500 = 8,000 coins; dragging back to car 1 and tapping
            // b_play then makes car 1 the driven car even though car 3 was bought last.
            play.run("tap b_buy", "tap b_ok", "drag Scroll Zone 600 0", "seconds 1", "tap b_play");
            Assert.Contains("[main_button]", play.screen());
            Assert.DoesNotContain("[car]", play.screen());
            Assert.Equal("police_car_01(Clone)", driven_model());
            Assert.Equal(1, account.char_inventory.activated_character);
        }, folder);
        Isolated.Run(() =>
        {
            // Opening the menu loads the account saved in the shared folder.
            Play.menu();
            Assert.Equal(new[] { 1, 2, 3 }, account.char_inventory.characters);
            Assert.Equal(1, account.char_inventory.activated_character);
            Assert.Equal(8000, account.coin);
        }, folder);
    }

    [Fact]
    public void request_buy_refuses_an_owned_car()
    {
        Isolated.Run(() =>
        {
            Play.menu();
            // Car 1 is owned from the start, so request_buy returns false and the inventory stays
            // at car 1 alone.
            Assert.False(CSingleton<CCharacterContentsEngine>.Instance.request_buy(RefCharacter.find(1)));
            Assert.Equal(new[] { 1 }, account.char_inventory.characters);
        });
    }
}
