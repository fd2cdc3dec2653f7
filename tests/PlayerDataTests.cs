/*
 * Checks PlayerData persistence and its one-copy rule: values saved to PlayerData.dat in the
 * session's folder load into a fresh component, an empty folder gives music and sounds on, and
 * loading the menu again keeps the first instance.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    static PlayerData NewPlayerData()
    {
        // Clearing the static lets the new component act as the first copy rather than as a
        // duplicate that destroys itself.
        PlayerData.data = null;
        return new GameObject("PlayerData").AddComponent<PlayerData>();
    }

    [Fact]
    public void Settings_and_progress_survive_a_restart()
    {
        var device = new Session();
        device.Start();
        PlayerData first = PlayerData.data;
        first.PLAYER_language = "DE";
        first.PLAYER_nick = "Anna";
        first.PLAYER_adFree = true;
        first.TIMED_ALLTIME_score = 420;
        first.disableMusic();
        // The short run gives the save time to write the file.
        Engine.Run(0.1f);
        Assert.True(File.Exists(Path.Combine(device.Folder, "PlayerData.dat")));

        Engine.Reset();
        PlayerData second = NewPlayerData();
        Assert.Equal(("DE", "Anna", true, 420), (second.PLAYER_language, second.PLAYER_nick, second.PLAYER_adFree, second.TIMED_ALLTIME_score));
        Assert.False(second.GAME_music_enabled);
        Assert.True(second.GAME_sounds_enabled);
    }

    [Fact]
    public void An_empty_data_folder_gives_music_and_sounds_on()
    {
        new Session().Start();
        Assert.True(PlayerData.data.GAME_music_enabled);
        Assert.True(PlayerData.data.GAME_sounds_enabled);
    }

    [Fact]
    public void A_second_copy_destroys_itself_and_the_first_lives_on()
    {
        new Session().Start();
        PlayerData first = PlayerData.data;
        Engine.Load("menue");
        Engine.Run(0.1f);
        Assert.Same(first, PlayerData.data);
        Assert.Single(Engine.Roots, r => r.GetComponent<PlayerData>() != null);
    }
}
