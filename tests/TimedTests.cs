/*
 * Drives the timed game mode end to end through a scripted Session that takes commands such as
 * click, type and wait. It then checks scene names, active objects, GameData and PlayerData state,
 * and the captured output log. Every test begins with StartTimed, which loads the timed scene and
 * clicks close. Several tests end a round early by writing GameData.TIMED_timer directly, so a
 * short wait reaches zero. Row finds a word's list entry through the parallel foundWords and
 * wordListWordsGO arrays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimedTests
{
    /// <summary>
    /// Takes an existing session so a test can start a second round on the same device and keep one
    /// output log; with null it registers a fresh session.
    /// </summary>
    static Session StartTimed(Session device = null)
    {
        device ??= new Session().Register();
        device.Do("click timed", "wait 1");
        Assert.Equal("timed", Application.loadedLevelName);
        device.Do("click close", "wait 1");
        return device;
    }

    /// <summary>
    /// Upper-cases the word, finds it in foundWords and uses that index in wordListWordsGO; a word
    /// missing from foundWords gives index -1 and an out-of-range exception.
    /// </summary>
    static GameObject Row(string word) => GameData.wordListWordsGO[System.Array.IndexOf(GameData.foundWords, word.ToUpper())];

    [Fact]
    public void A_round_lasts_120_seconds_on_a_clock_that_stops_when_paused()
    {
        var device = StartTimed();
        Assert.Contains("dataManager.php level en:", device.Output.ToString());
        Assert.Equal(16, Session.Active("letters").transform.childCount);
        string time = Session.Text("time");
        // The one-second wait after loading leaves the 120-second clock at 117 to 119.
        Assert.InRange(int.Parse(time), 117, 119);
        device.Do("click pause", "wait 3");
        Assert.Equal(time, Session.Text("time"));
        device.Do("click continue", "wait 3");
        // Three running seconds must lower the value by 2 to 4, so 118 must read 114 to 116.
        Assert.InRange(int.Parse(Session.Text("time")), int.Parse(time) - 4, int.Parse(time) - 2);
        // Jumping the timer to 22 leaves about 20 after 2.1 seconds, when the clock object must
        // show; 20 more seconds reach zero and the alarm.
        GameData.TIMED_timer = 22;
        device.Do("wait 2.1");
        Assert.NotNull(Session.Active("clock"));
        device.Do("wait 20");
        Assert.NotNull(Session.Active("alarm"));
        Assert.True(GameData.GAME_game_finished);
    }

    [Fact]
    public void Typed_letters_are_submitted_on_their_own()
    {
        var device = StartTimed();
        string word = GameData.wordsArr.First(w => w.Length == 6);
        device.Do("type " + word);
        // A six-letter word scores 60, and the round-end test expects 50 for a five-letter word,
        // so the score is ten points per letter.
        Assert.Equal(60, GameData.GAME_SCORE);
        Assert.True(Row(word).activeSelf);
        Assert.NotNull(Session.Active("typingCover"));
        device.Do("wait 0.5");
        Assert.Null(Session.Active("typingCover"));

        string letters = GameData.mainWord.ToLower();
        string unknown = letters.Substring(0, 3);
        // Slides a three-letter window along the main word and stops at the first substring that
        // is not in wordsArr.
        for (int i = 1; GameData.wordsArr.Contains(unknown); i++) unknown = letters.Substring(i, 3);
        device.Do("type " + unknown, "wait 1");
        Assert.Equal(unknown.ToUpper(), Session.Text("typed"));
        device.Do("wait 0.6");
        // Within 0.6 seconds more, the unknown entry is cleared and counted as one failed input.
        Assert.Equal((string.Empty, 1), (Session.Text("typed"), GameData.GAME_wordInputFails));
    }

    [Fact]
    public void Round_over_shows_found_and_missed_words_and_posts_the_scores()
    {
        var device = StartTimed();
        // Day % 28 + 1 always gives a day from 1 to 28 other than today: 5 gives 6, 28 gives 1 and
        // 31 gives 4. The stored 9999 therefore counts as another day's score and is replaced by
        // this round's 50.
        PlayerData.data.TIMED_TODAY_day = System.DateTime.Now.Day % 28 + 1;
        PlayerData.data.TIMED_TODAY_score = 9999;
        string word = GameData.wordsArr.First(w => w.Length == 5);
        device.Do("type " + word);
        GameData.TIMED_timer = 2;
        device.Do("wait 3");
        Assert.NotNull(Session.Active("finish"));
        Transform list = Session.Active("finishWords").transform;
        GameObject[] rows = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).gameObject).Where(go => go.activeSelf).ToArray();
        var timed = Session.Find<timedController>();
        Assert.Equal((Color)timed.finishWordFoundBGCOL, Row(word).GetComponent<Image>().color);
        // Expects one visible row for each entry of 1 to 7 letters, plus one.
        Assert.Equal(GameData.wordsArr.Count(w => w.Length > 0 && w.Length <= 7) + 1, rows.Length);
        Assert.All(rows.Where(r => r != Row(word)), r => Assert.Equal((Color)timed.finishWordBGCOL, r.GetComponent<Image>().color));
        Assert.Equal("1", Session.Active("finishWordCount").transform.Find("found").GetComponent<Text>().text);
        Assert.Equal((50, 50), (PlayerData.data.TIMED_TODAY_score, PlayerData.data.TIMED_ALLTIME_score));
        Assert.Contains("update_timed: ok score_today=50&score_alltime=50", device.Output.ToString());
        Assert.NotNull(Session.Active("screenshot").GetComponent<RawImage>().texture);
    }

    [Fact]
    public void With_blanks_on_unfound_words_show_as_blanks_and_stay_unfound_at_round_end()
    {
        var device = StartTimed(new Session().Register().BlanksOn());
        string word = GameData.wordsArr.First(w => w.Length == 5);
        device.Do("type " + word);
        // With blanks on, unfound words sit in foundWords as "___", so IndexOf returns the first
        // of them.
        GameObject blank = GameData.wordListWordsGO[System.Array.IndexOf(GameData.foundWords, "___")];
        Assert.True(Row(word).activeSelf && blank.activeSelf);
        GameData.TIMED_timer = 2;
        device.Do("wait 3");
        var timed = Session.Find<timedController>();
        Assert.Equal((Color)timed.finishWordFoundBGCOL, Row(word).GetComponent<Image>().color);
        Assert.Equal((Color)timed.finishWordBGCOL, blank.GetComponent<Image>().color);
    }

    [Fact]
    public void Restart_exit_feedback_and_the_ad_rules_at_round_end()
    {
        var device = StartTimed();
        GameData.TIMED_timer = 1;
        device.Do("wait 2");
        Assert.Contains("Video ad shown", device.Output.ToString());
        // A round without words sets no accuracy, average or seconds-per-word record.
        Assert.Equal((0, 0f, 0f), (PlayerPrefs.GetInt("timed_maxAccuracy"), PlayerPrefs.GetFloat("timed_maxAvgWordLength"), PlayerPrefs.GetFloat("timed_maxSecondsPerWord")));
        device.Do("click feedback", "click restart", "wait 1");
        Assert.Contains("OpenURL: mailto:support@wordgame.example", device.Output.ToString());
        // Splitting on the request text counts the level loads, one from the first start and one
        // from restart.
        Assert.Equal(2, device.Output.ToString().Split("dataManager.php level").Length - 1);
        Assert.Null(Session.Active("finish"));
        device.Do("click pause", "click exit", "wait 1");
        Assert.Equal("menue", Application.loadedLevelName);

        // An ad-free player gets no ad and the finish panel at once.
        PlayerData.data.PLAYER_adFree = true;
        // On the same device, the ad line count staying at 1 shows that this round showed no ad.
        StartTimed(device);
        GameData.TIMED_timer = 1;
        device.Do("wait 2");
        Assert.Equal(1, device.Output.ToString().Split("Video ad shown").Length - 1);
        Assert.NotNull(Session.Active("finish"));
    }
}
