/*
 * Exercises the menu scene: the registration dialogs on a first start, a returning player restored
 * from the saved record or from the word server's record, sound settings kept across restarts,
 * level and world locks driven by star PlayerPrefs, the rating panel's counting of starts, the ad
 * panels, and the title's language. Each test builds a Session, seeds PlayerPrefs or PlayerData
 * where a case needs it, restarts with Start, then drives the scene with Do and Engine.Run and
 * checks active objects and the console output.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void First_start_registers_the_player_through_the_dialogs()
    {
        var device = new Session().Start();
        Assert.NotNull(Session.Active("loading"));
        Engine.Run(0.5f);
        // The new device is not in the server's player map, so get_data answers "error" and the
        // dialogs follow.
        Assert.Contains("nickController.php get_data: error", device.Output.ToString());
        device.Do("click DE", "type an");
        // The typed nick is shown with its first letter capitalised.
        Assert.Equal("An", Session.Text("nick"));
        device.Do("click ok");
        // A two-letter nick raises the too-short warning, and a third letter clears it.
        Assert.NotNull(Session.Active("warnNickTooShort"));
        device.Do("type x");
        Assert.Null(Session.Active("warnNickTooShort"));
        device.Do("click delete", "type na", "click ok", "click female", "wait 2");
        Assert.Equal(("DE", "Anna", "female"), (PlayerData.data.PLAYER_language, PlayerData.data.PLAYER_nick, PlayerData.data.PLAYER_gender));
        // The server logs the id it gave, a new counter value for a device it did not know.
        Assert.Contains("store_nick: " + PlayerData.data.PLAYER_DB_ID, device.Output.ToString());
        Assert.NotNull(Session.Active("main"));
        Assert.NotNull(Session.Active("menueMusic"));
        // The nick is written, quoted, to PlayerData.dat in the device's data folder.
        Assert.Contains("\"Anna\"", File.ReadAllText(Path.Combine(device.Folder, "PlayerData.dat")));
    }

    [Fact]
    public void A_returning_player_gets_the_menu_without_dialogs()
    {
        var device = new Session().Register("Bert");
        // World stars set before the restart appear in the menu's stars text.
        PlayerPrefs.SetInt("WorldStars_Beginner", 7);
        device.Start();
        Engine.Run(0.2f);
        Assert.NotNull(Session.Active("main"));
        Assert.Null(Session.Active("languageSelection"));
        Assert.Equal("7", Session.Text("stars"));

        // Without its record the device is known to the server, which gives nick and gender back.
        File.Delete(Path.Combine(device.Folder, "PlayerData.dat"));
        device.Start();
        Engine.Run(0.5f);
        // The server returns only the first character of the gender it stored, so "female" is
        // rebuilt from that one character.
        Assert.Equal(("Bert", "female"), (PlayerData.data.PLAYER_nick, PlayerData.data.PLAYER_gender));
        Assert.NotNull(Session.Active("main"));
        Assert.Null(Session.Active("nickInput"));
    }

    [Fact]
    public void Music_and_sounds_settings_are_kept_and_followed()
    {
        var device = new Session().Register();
        // Both settings are turned off, and after 1.1 s the menu music's source is disabled.
        device.Do("click settings", "click music", "click sounds", "wait 1.1");
        Assert.False(Session.Active("menueMusic").GetComponent<AudioSource>().enabled);
        device.Start();
        device.Do("wait 1", "click settings");
        // A restart keeps both settings off, and the music button reads "off".
        Assert.False(PlayerData.data.GAME_music_enabled || PlayerData.data.GAME_sounds_enabled);
        Assert.Equal("off", Session.Active("music").transform.Find("state").GetComponent<Text>().text);
        device.Do("click music", "wait 1.1");
        Assert.True(PlayerData.data.GAME_music_enabled);
        AudioSource music = Session.Active("menueMusic").GetComponent<AudioSource>();
        Assert.True(music.enabled);

        // A second fade-out during the first still ends at the volume from before.
        music.GetComponent<soundController>().soundBlendOut();
        Engine.Run(0.3f);
        music.GetComponent<soundController>().soundBlendOut();
        Engine.Run(1.5f);
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void Levels_and_worlds_open_by_stars_and_a_level_loads_the_game()
    {
        var device = new Session().Register(lang: "IT");
        // Star 1 of level 1 opens level 2; stars 1 and 3 of level 2 open level 3. Level 4 stays
        // covered, and 40 world stars open the student world but not teacher.
        PlayerPrefs.SetString("star1_lvl1_done", "yes");
        PlayerPrefs.SetString("star1_lvl2_done", "yes");
        PlayerPrefs.SetString("star3_lvl2_done", "yes");
        PlayerPrefs.SetInt("WorldStars_Student", 40);
        device.Start();
        device.Do("wait 0.5", "click beginner");
        Transform level2 = Session.Active("level2").transform, level3 = Session.Active("level3").transform;
        Assert.False(level2.Find("cover").gameObject.activeSelf);
        Assert.Equal("starOn", level2.Find("star3").GetComponent<Image>().sprite.name);
        Assert.Null(level2.Find("star2").GetComponent<Image>().sprite);
        Assert.False(level3.Find("cover").gameObject.activeSelf);
        Assert.False(level3.Find("star1").gameObject.activeSelf);
        Assert.True(Session.Active("level4").transform.Find("cover").gameObject.activeSelf);
        device.Do("click level4", "wait 1");
        // A covered level offers no button to press, and the driver logs that.
        Assert.Contains("no button level4", device.Output.ToString());
        device.Do("click back");
        Assert.Equal("40", Session.Text("stars"));
        Assert.False(Session.Active("student").transform.Find("cover").gameObject.activeSelf);
        // The student world shows its stars out of 45.
        Assert.Equal("40/45", Session.Active("student").transform.Find("stars").GetComponent<Text>().text);
        Assert.True(Session.Active("teacher").transform.Find("cover").gameObject.activeSelf);

        device.Do("click beginner", "click level3");
        // The scene changes about a second after the click, not at once.
        Assert.Equal("menue", Application.loadedLevelName);
        Engine.Run(1f);
        Assert.Equal("game", Application.loadedLevelName);
        // Italian level 3 is expected to get a sixteen-letter main word, and the menu path to
        // return to is stored.
        Assert.Equal(("beginner_levels", 3, "distaccherebbero"), (PlayerPrefs.GetString("returnPath"), PlayerData.data.GAME_selectedLevel, PlayerData.data.GAME_word));
    }

    [Fact]
    public void The_rating_panel_shows_from_the_third_start_and_later_waits_four_starts()
    {
        // The registration's reset of the settings leaves the first start uncounted.
        var device = new Session().Register();
        // Each start runs 31 s so that a panel due on that start has time to appear; only the
        // third start shows it.
        for (int start = 1; start <= 3; start++)
        {
            device.Start();
            Engine.Run(31f);
            Assert.Equal(start == 3, Session.Active("ratingPanel") != null);
        }
        device.Do("click rate");
        Assert.Contains("OpenURL: market://", device.Output.ToString());
        Assert.Equal("done", PlayerPrefs.GetString("rating_general"));

        // Clearing the mark brings the panel back on the fourth start, where later is pressed.
        PlayerPrefs.SetString("rating_general", string.Empty);
        device.Start();
        Engine.Run(31f);
        device.Do("click later");
        Assert.Null(Session.Active("ratingPanel"));
        // After later, starts five to eight show nothing and the ninth shows the panel again.
        for (int start = 5; start <= 9; start++)
        {
            device.Start();
            Engine.Run(31f);
            Assert.Equal(start == 9, Session.Active("ratingPanel") != null);
        }
        device.Do("click feedback");
        Assert.Contains("OpenURL: mailto:", device.Output.ToString());
        // "never" keeps the panel away for good.
        PlayerPrefs.SetString("rating_general", "never");
        device.Start();
        Engine.Run(31f);
        Assert.Null(Session.Active("ratingPanel"));
    }

    [Fact]
    public void A_player_who_is_not_ad_free_sees_an_interstitial_except_on_the_first_run()
    {
        var device = new Session().Register();
        // Registration is the first run, so no interstitial is shown.
        Assert.DoesNotContain("Interstitial ad shown", device.Output.ToString());
        device.Start();
        Engine.Run(1f);
        Assert.Contains("Interstitial ad shown", device.Output.ToString());
        Engine.Run(5f);
        // Five seconds later another interstitial is ready and the ad-free offer is open; going to
        // the levels closes it.
        Assert.True(Session.Find<googleMobileAdsHandler>().isInterstitialAvailable());
        Assert.NotNull(Session.Active("adFreePanel"));
        device.Do("click beginner");
        Assert.Null(Session.Active("adFreePanel"));
        device.Do("click back", "click adfree");
        // With the flag set, the panel closes within 0.1 s.
        PlayerData.data.PLAYER_adFree = true;
        device.Do("wait 0.1");
        Assert.Null(Session.Active("adFreePanel"));
        // get_data answers ok|id|nick|gender|adfree|words from the fields store_nick kept, so a
        // trailing |1|0 means ad-free on and words off. The server takes only the path and query
        // of the absolute URL, so the host name does not matter.
        Assert.EndsWith("|1|0", new WWW("http://wordgame.example/wordmania/nickController.php?action=get_data&device=" + SystemInfo.deviceUniqueIdentifier).text);

        // Saved and restarted as ad-free, the player gets no interstitial within 15 s and no
        // ad-free controller.
        PlayerData.data.SaveData();
        device.Start();
        Engine.Run(15f);
        Assert.DoesNotContain("Interstitial ad shown", device.Output.ToString());
        Assert.Null(Session.Active("adFreeController"));
    }

    [Fact]
    public void The_menu_title_follows_the_players_language()
    {
        new Session().Register(lang: "DE");
        Assert.Equal("Wähle eine Welt", Session.Text("title"));
        PlayerData.data.PLAYER_language = "FR";
        // Changing the language while running retitles the menu within 0.1 s.
        Engine.Run(0.1f);
        Assert.Equal("Choisis un monde", Session.Text("title"));
    }
}
