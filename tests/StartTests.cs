/*
 * Checks that starting from the splash reaches the main menu with a fresh profile, and that a
 * profile from one isolated run returns in a later run given the same folder.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void splash_leads_to_the_main_menu_with_a_new_profile()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu();
            string screen = play.screen();
            Assert.Contains("[main_button]", screen);
            Assert.Contains("button b_start", screen);
            Assert.Contains("label coin/no_coin: 0", screen);
            Assert.Contains("button coin/b_inapp", screen);
            Assert.DoesNotContain(play.log, line => line.Contains("Exception"));
            var owner = CSingleton<CUserManager>.Instance.owner.account;
            // A new profile owns only character 1, and that character is also the active one.
            Assert.Equal(new[] { 1 }, owner.char_inventory.characters.ToArray());
            Assert.Equal(1, owner.char_inventory.activated_character);
            Assert.NotNull(Play.car.GetComponentInChildren<CCharacterWheelManager>());
        });
    }

    [Fact]
    public void second_start_brings_the_saved_profile_back()
    {
        string folder = Isolated.NewFolder();
        // Both runs share this folder, so the second run's coin check depends on what the first
        // run left there.
        Isolated.Run(() => Play.menu().run("key G"), folder);
        Isolated.Run(() => Assert.Contains("label coin/no_coin: 10,000", Play.menu().screen()), folder);
    }
}
