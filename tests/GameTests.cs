/*
 * Drives level 1 of the word game through a fresh Session: each test registers a player, opens
 * beginner level 1 from the menu, then clicks, types and waits while checking scene objects,
 * GameData and PlayerData statics, PlayerPrefs and the captured console output. The word server
 * supplies the level's main word and its fitting words. Tiles, Typed and Row read state back from
 * the live scene. Row finds a word's row by its index in GameData.foundWords, so it is only usable
 * once that word has been found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>Registers a player and opens level 1 from the menu; its word is "acknowledgements".</summary>
    static Session PlayLevel1(Session device = null)
    {
        // A device passed in is reused with its data folder, so a restart test can reopen level 1
        // on the same saved progress; otherwise a new player is registered first.
        device ??= new Session().Register();
        device.Do("click beginner", "click level1", "wait 2.5");
        Assert.Equal("game", Application.loadedLevelName);
        return device;
    }

    /// <summary>
    /// Counts only tiles still on the board: typed letters leave this list, as the 13, 14 and 16
    /// counts below show.
    /// </summary>
    static List<GameObject> Tiles() => Program.ActiveObjects().Where(go => go.GetComponent<letterController>() != null).ToList();

    static string Typed => Session.Text("typed");

    static string[] Words(int length) => GameData.wordsArr.Where(w => w.Length == length).ToArray();

    /// <summary>
    /// For a word not yet found IndexOf gives -1 and the lookup throws, so call this only after the
    /// word was entered.
    /// </summary>
    static Text Row(string word) => GameData.wordListWordsGO[System.Array.IndexOf(GameData.foundWords, word.ToUpper())].transform.Find("text").GetComponent<Text>();

    [Fact]
    public void The_levels_tiles_appear_one_by_one_and_move_between_board_and_word()
    {
        var device = new Session().Register();
        device.Do("click beginner", "click level1", "wait 1.1");
        // An empty action is printed as "level", and the count is the parts minus two: the list is
        // the main word and then each word followed by "|||", so "a|||b|||c|||" splits into four
        // parts and gives 2 words.
        Assert.Contains("dataManager.php level en: acknowledgements, 1490 words", device.Output.ToString());
        Assert.InRange(Tiles().Count, 1, 15);
        Engine.Run(1f);
        // One more second puts all sixteen letters on the board; both sides are sorted, so their
        // order does not matter.
        Assert.Equal("ACKNOWLEDGEMENTS".OrderBy(c => c), Tiles().Select(t => t.GetComponent<letterController>().letterValue[0]).OrderBy(c => c));
        device.Do("type den");
        // Typing takes tiles off the board (16 - 3 = 13), one delete puts one back, and clear puts
        // all back.
        Assert.Equal(("DEN", 13), (Typed, Tiles().Count));
        device.Do("click delete");
        Assert.Equal(("DE", 14), (Typed, Tiles().Count));
        device.Do("click clear");
        Assert.Equal((string.Empty, 16), (Typed, Tiles().Count));

        device.Do("drag W 300 500");
        GameObject w = Tiles().First(t => t.GetComponent<letterController>().letterValue == "W");
        Assert.Equal((300f, 500f), (w.transform.position.x, w.transform.position.y));
        // While a drag on the W tile is under way, typing w is expected to leave the typed word
        // empty.
        w.GetComponent<dragHandler>().OnBeginDrag(new UnityEngine.EventSystems.PointerEventData());
        device.Do("type w");
        Assert.Equal(string.Empty, Typed);
    }

    [Fact]
    public void Enter_scores_a_word_once_and_queues_unknown_words()
    {
        var device = PlayLevel1();
        // A word cut below three letters, or cleared, no longer counts as the word it was.
        device.Do("type " + Words(3).First(), "click delete", "click enter", "wait 0.1", "type " + Words(3).First(), "click clear", "click enter", "wait 0.1");
        // Neither entry scored: the score stays 0 and the counter stays at 0 of the level's 1490
        // words.
        Assert.Equal(("0", "0/1490"), (Session.Text("score"), Session.Text("wordCount")));
        string word = Words(5).First();
        device.Enter(word);
        // A five-letter word scores 50, ten points a letter, and its row becomes visible in the
        // bold colour.
        Assert.Equal(("50", "1/1490"), (Session.Text("score"), Session.Text("wordCount")));
        Assert.True(Row(word).gameObject.activeInHierarchy);
        Assert.Equal(Session.Find<wordListController>().col_TextBold, Row(word).color);

        // Entering the same word again plays the exists sound and adds no points.
        device.Enter(word);
        Assert.True(Session.Active("existsSound").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("50", Session.Text("score"));

        string[] unknown = { "kcn", "wdg", "mtk", "gks", "nkw", "dtm", "cgw", "wkm", "gtd", "scg" };
        // None of the ten made-up words may be in the level's list, so every entry of them is a
        // failure.
        Assert.DoesNotContain(GameData.wordsArr, w => unknown.Contains(w));
        foreach (string u in unknown.Take(9)) device.Enter(u);
        // Failures so far are the two entries above, the repeated word and nine unknown words; no
        // report has been sent yet.
        Assert.Equal(2 + 1 + 9, GameData.GAME_wordInputFails);
        Assert.DoesNotContain("failWords.php", device.Output.ToString());
        device.Enter(unknown[9]);
        // The tenth failure sends the batch. The server prints an empty action, hence the space
        // before the colon, and then the raw word parameter, with each word followed by a bar.
        Assert.Contains("failWords.php : ok " + string.Concat(unknown.Select(u => u + "|")), device.Output.ToString());
    }

    [Fact]
    public void Three_stars_are_earned_once_each_and_level_1_shows_the_all_stars_message()
    {
        var device = PlayLevel1();
        string[] words = Words(4).Take(9).ToArray();
        // Four words earn the first star but not the second; nine earn the third.
        for (int i = 0; i < 4; i++) device.Enter(words[i]);
        Assert.Equal(("yes", ""), (PlayerPrefs.GetString("star1_lvl1_done"), PlayerPrefs.GetString("star2_lvl1_done")));
        foreach (string word in words.Skip(4)) device.Enter(word);
        Assert.Equal("yes", PlayerPrefs.GetString("star3_lvl1_done"));
        // The three stars are also added to the beginner world total and to the player's stars.
        Assert.Equal((3, 3), (PlayerPrefs.GetInt("WorldStars_Beginner"), PlayerData.data.PLAYER_stars));
        Assert.NotNull(Session.Active("allStars"));
        device.Do("click continue");
        Assert.Null(Session.Active("messagePanel"));
    }

    [Fact]
    public void Progress_is_saved_every_ten_seconds_and_on_save_and_exit()
    {
        var device = PlayLevel1();
        string word = Words(6).First();
        device.Enter(word);
        // The 11 s wait lets the ten-second save run after the word was found.
        device.Do("click orderLength", "wait 11");

        // The program ends without save and exit; the next start finds the word again, in the
        // server's order, and does not score it twice.
        device.Start();
        PlayLevel1(device);
        Assert.Equal(word.ToUpper(), Row(word).text);
        device.Enter(word);
        // Still 60, the six-letter word's 6 x 10 from the first run only.
        Assert.Equal("60", Session.Text("score"));

        device.Do("click saveExit", "wait 1");
        Assert.Equal("menue", Application.loadedLevelName);
        Assert.NotNull(Session.Active("beginner_levels"));
    }

    [Fact]
    public void Shuffle_blanks_and_order_change_board_and_list()
    {
        var device = PlayLevel1();
        device.Enter(Words(7).First());
        // Each tile's position is folded into one number, x * 1000 + y, so a tile that moved in
        // the shuffle shows as a changed value.
        var before = Tiles().ToDictionary(t => t, t => t.transform.position.x * 1000 + t.transform.position.y);
        device.Do("click shuffle", "wait 1");
        Assert.Contains(Tiles(), t => t.transform.position.x * 1000 + t.transform.position.y != before[t]);

        // Rows shown are the content children minus the word rows that are inactive: 1 with one
        // word found and blanks off, and every word's row with blanks on.
        int Shown() => Session.Active("content").transform.childCount - GameData.wordListWordsGO.Count(go => go != null && !go.activeSelf);
        Assert.Equal(1, Shown());
        device.Do("click blanksOn");
        Assert.Equal(GameData.GAME_wordCount, Shown());
        device.Do("click blanksOff");
        Assert.Equal(1, Shown());

        // A slot whose wordsArr entry is empty is taken as found, and its key is read from
        // foundWords, lower-cased.
        string[] Keys() => Enumerable.Range(0, GameData.GAME_wordCount).Select(i => GameData.wordsArr[i].Length > 0 ? GameData.wordsArr[i] : GameData.foundWords[i].ToLower()).ToArray();
        device.Do("click orderLength");
        Assert.Equal(Keys().OrderBy(k => k.Length).Select(k => k.Length), Keys().Select(k => k.Length));
        device.Do("click orderLetter");
        Assert.Equal(Keys().OrderBy(k => k, System.StringComparer.Ordinal), Keys());
        // foundWords must have been reordered together with wordsArr, since the lengths agree slot
        // by slot.
        Assert.Equal(GameData.foundWords.Select(f => f.Length), Keys().Select(k => k.Length));
    }

    [Fact]
    public void A_video_ad_comes_after_two_minutes_of_play_and_a_few_idle_seconds()
    {
        var device = PlayLevel1();
        // Typing and deleting a letter counts as play; after 115 s no ad has been shown, and 10 s
        // more bring it.
        device.Do("type a", "click delete", "wait 115");
        Assert.DoesNotContain("Video ad shown", device.Output.ToString());
        device.Do("wait 10");
        Assert.Contains("Video ad shown", device.Output.ToString());
    }
}
