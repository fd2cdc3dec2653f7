/*
 * Plays the timed stages mode. Each test registers, opens stages, closes the tutorial and waits
 * for stage 1, then checks the countdown, the move to the next stage, worn tiles, game over with
 * missing words and posted scores, blanks, and the restart and exit buttons. MainWord is the first
 * sixteen-letter word in the stage's list, and entering it clears the stage.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StagesTests
{
    static Session StartStages(Session device = null)
    {
        device ??= new Session().Register();
        // The tutorial shows on entering stages; after it is closed the test waits 2.2 s for stage
        // 1 to begin.
        device.Do("click stages", "wait 1");
        Assert.Equal("stages", Application.loadedLevelName);
        Assert.NotNull(Session.Active("tutorial"));
        device.Do("click close", "wait 2.2");
        return device;
    }

    static string MainWord => GameData.wordsArr.First(w => w.Length == 16);

    [Fact]
    public void A_run_starts_at_stage_1_with_a_clock_that_counts_down_unless_paused()
    {
        var device = StartStages();
        Assert.Contains("dataManager.php stages en:", device.Output.ToString());
        // The server's stages action picks a random word whose count of fitting words lies between
        // countmin and countmax; the test expects 100 to 400 words.
        Assert.InRange(GameData.GAME_wordCount, 100, 400);
        Assert.Equal("Stage 1", Session.Active("stageNumber").transform.Find("text").GetComponent<Text>().text);
        Assert.Equal(16, Session.Active("letters").transform.childCount);
        string time = Session.Text("time");
        Assert.InRange(int.Parse(time), 115, 119);
        device.Do("click pause", "wait 3");
        Assert.Equal(time, Session.Text("time"));
        device.Do("click continue", "wait 3");
        // Paused for 3 s the time does not change; running for 3 s it drops by 2 to 4, which
        // covers rounding and the 0.1 s steps.
        Assert.InRange(int.Parse(Session.Text("time")), int.Parse(time) - 4, int.Parse(time) - 2);

        // With 22 s left and 2.1 s gone, the clock still shows and there is no alarm; 20 s more
        // run the time out, show the alarm and end the game.
        PlayerData.data.STAGES_timer = 22;
        device.Do("wait 2.1");
        Assert.NotNull(Session.Active("clock"));
        Assert.Null(Session.Active("alarm"));
        device.Do("wait 20");
        Assert.NotNull(Session.Active("alarm"));
        Assert.True(GameData.GAME_game_finished);
    }

    [Fact]
    public void Using_every_tile_loads_the_next_stage_and_used_tiles_wear_out()
    {
        var device = StartStages();
        string main = MainWord;
        device.Do("wait 10");
        // The timer is read 10 s into the stage; clearing the stage adds exactly 40 s to it and
        // moves to stage 2.
        float timer = PlayerData.data.STAGES_timer;
        device.Enter(main);
        device.Do("wait 0.1");
        Assert.Equal((2, timer + 40), (PlayerData.data.STAGES_level, PlayerData.data.STAGES_timer));
        device.Do("wait 2.2");
        Assert.Equal("Stage 2", Session.Active("stageNumber").transform.Find("text").GetComponent<Text>().text);
        // The word found in stage 1 is still listed in stage 2.
        Assert.Contains(Program.ActiveObjects(), go => go.name == "text" && go.GetComponent<Text>().text == main);

        // Two words that share a letter found once on the board: its tile is then used twice.
        string letters = GameData.mainWord.ToLower();
        // Picks a letter that occurs once in the new main word, then two three-letter words
        // containing it, so both words need that same single tile.
        char once = letters.First(c => letters.Count(x => x == c) == 1);
        string[] pair = GameData.wordsArr.Where(w => w.Length == 3 && w.Contains(once)).Take(2).ToArray();
        device.Enter(pair[0]);
        GameObject[] tiles = GameData.lettersGOList.ToArray();
        Assert.All(tiles, t => Assert.True(t.activeSelf));
        // After the first word every tile stays on the board, and the word's three tiles show the
        // broken base.
        Assert.Equal(3, tiles.Count(t => t.transform.Find("base").GetComponent<Image>().sprite?.name == "broken"));
        device.Enter(pair[1]);
        // The second use of the single tile removes it from the board.
        Assert.False(tiles.Single(t => t.GetComponent<letterController>().letterValue == once.ToString().ToUpper()).activeSelf);
        // foundWords holds the stage 1 word plus the two new ones, so 3 - 1 = 2.
        Assert.Equal(2, PlayerData.data.foundWords.Count - 1);
    }

    [Fact]
    public void Game_over_shows_the_finish_panel_and_posts_the_scores()
    {
        var device = StartStages();
        // Stores a day that is never today: day 5 gives 6 and days 28 to 31 give 1 to 4. The 9999
        // therefore belongs to another day, and today's record starts over.
        PlayerData.data.STAGES_TODAY_day = System.DateTime.Now.Day % 28 + 1;
        PlayerData.data.STAGES_TODAY_score = 9999;
        string word = GameData.wordsArr[0];
        // The expected score is ten points a letter.
        int score = word.Length * 10;
        device.Enter(word);
        PlayerData.data.STAGES_timer = 2;
        device.Do("wait 4");
        Assert.NotNull(Session.Active("finish"));
        Transform list = Session.Active("finishWords").transform;
        Text[] rows = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).Find("text").GetComponent<Text>()).ToArray();
        Assert.Equal(word.ToUpper(), rows[0].text);
        // The missing action lists words fitting the main word; the rows after the found word show
        // them, each 3 to 8 letters long here.
        Assert.Contains("dataManager.php missing en:", device.Output.ToString());
        Assert.True(rows.Length > 1);
        Assert.All(rows.Skip(1), r => Assert.InRange(r.text.Length, 3, 8));
        Assert.Equal("1", Session.Active("finishWordCount").transform.Find("found").GetComponent<Text>().text);
        Assert.Equal((1, score, 1, score), (PlayerData.data.STAGES_TODAY_lvl, PlayerData.data.STAGES_TODAY_score, PlayerData.data.STAGES_ALLTIME_lvl, PlayerData.data.STAGES_ALLTIME_score));
        // The server logs only the query keys that contain an underscore, joined by &, and the
        // assertion fixes both their values and their order.
        Assert.Contains($"update_stages: ok level_today=1&score_today={score}&level_alltime=1&score_alltime={score}", device.Output.ToString());
        Assert.NotNull(Session.Active("screenshot").GetComponent<RawImage>().texture);
        Assert.Equal(word.Length.ToString(), Session.Active("bestWord").transform.Find("actual").GetComponent<Text>().text);
        // The best word's length is shown and marked as a new record.
        Assert.True(Session.Active("bestWord").transform.Find("newRecord").gameObject.activeSelf);
    }

    [Fact]
    public void With_blanks_on_unfound_words_show_as_blanks_and_are_not_listed_as_found()
    {
        var device = StartStages(new Session().Register().BlanksOn());
        string word = GameData.wordsArr[0];
        device.Enter(word);
        // Row 0 holds the found word, and row 1 is visible as a blank starting with an underscore.
        Assert.True(GameData.wordListWordsGO[0].activeSelf && GameData.wordListWordsGO[1].activeSelf);
        Assert.StartsWith("_", GameData.wordListWordsGO[1].transform.Find("text").GetComponent<Text>().text);
        PlayerData.data.STAGES_timer = 2;
        device.Do("wait 4");
        Transform list = Session.Active("finishWords").transform;
        Assert.Equal(word.ToUpper(), list.GetChild(0).Find("text").GetComponent<Text>().text);
        // The finish list leaves blank rows out.
        Assert.DoesNotContain(Enumerable.Range(0, list.childCount), i => list.GetChild(i).Find("text").GetComponent<Text>().text.StartsWith("_"));
    }

    [Fact]
    public void Restart_exit_feedback_and_the_ad_at_game_over()
    {
        var device = StartStages();
        device.Enter(MainWord);
        // The main word clears stage 1, and the 3.5 s wait lets stage 2 start before the timer is
        // set to run out.
        device.Do("wait 3.5");
        PlayerData.data.STAGES_timer = 1;
        device.Do("wait 3");
        Assert.Contains("Video ad shown", device.Output.ToString());
        device.Do("click feedback");
        // Feedback opens a mail whose subject carries the language.
        Assert.Contains("OpenURL: mailto:feedback@wordmania.example?subject=Word Mania Words - Language EN", device.Output.ToString());
        device.Do("click restart", "wait 1");
        // Restart returns to stage 1 with the game no longer finished and without the tutorial.
        Assert.Equal((1, false), (PlayerData.data.STAGES_level, GameData.GAME_game_finished));
        Assert.Null(Session.Active("tutorial"));
        device.Do("wait 2.2", "click pause", "click exit", "wait 1");
        Assert.Equal("menue", Application.loadedLevelName);
        // Exit returns to the menu with the found words cleared.
        Assert.Empty(PlayerData.data.foundWords);
    }
}
