using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's serializer skips static fields, so these values can only be changed in code, not in the
/// Inspector.
/// </summary>
[System.Serializable]
public class Defines
{
	//API Keys and Client ID for store
	public static string STORE_ID_GOOGLE = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	//Game Lengths
	public static int STAGES_GAME_LENGTH = 120;
	public static int TIMED_GAME_LENGTH = 120;
	
	public static int FINISH_MAX_TRANSFER_WORDS = 7;//The max amount of words a player can transfer before the next level.
}

/*----------------------------------------------------------------------------
GameData - resets stats
----------------------------------------------------------------------------*/
public class GameData : MonoBehaviour
{
	/*--------------------
	Game Level Data - Data for the current game level
	--------------------*/
	public static string mainWord;//The letters shown at the bottom
	public static string[] wordsArr;//A list of possible words to be made from the letters
	public static string[] foundWords;//A list of words the player has entered into the wordlist (only unhidden)
	public static GameObject[] wordListWordsGO;//The GameObject words in the word list
	//Game data
	public static float GAME_start_time = 0.0f;
	public static float GAME_level_start_time = 0.0f;
	public static int GAME_wordCount;
	public static int GAME_wordsFound;
	public static float GAME_last_input = 0.0f;
	public static float GAME_last_word_found = 0.0f;

	public static bool GAME_save_needed = false;
	public static bool GAME_game_finished = false;

	public static GameObject[] lettersGO;
	public static int[] letterGOList;
	public static List<GameObject> lettersGOList;
	/*--------------------
	Stages - Variables specific to the stages game mode
	--------------------*/
	public static int STAGES_level_time;
	public static bool STAGES_level_finished = false;
	/*--------------------
	Timed - Variables specific to the timed game mode
	--------------------*/
	public static float TIMED_timer = 0.0f;
	public static int TIMED_level_time;
	/*--------------------
	Scoring - Variables that store scoring data
	--------------------*/
	public static int GAME_SCORE;
	/*--------------------
	Input - Input related data
	--------------------*/
	public static bool GAME_isTyping;//Is anything showing in the type box?
	/*--------------------
	UI / Misc - Game variables that don't really have a category
	--------------------*/
	public static bool GAME_is_paused = false;
	/*--------------------
	Statistic Data - Used for Local achievements and stats
	--------------------*/
	public static int GAME_letterUseCount;//Player used correct letters
	public static int GAME_longestWordCount;//Longest word player made
	public static int GAME_wordLengthSum;//All letters in all words the player made together
	public static int GAME_wordInputFails;//How many times the player clicked find
	//Booleans
	public static bool GAME_blanksEnabled;

	/// <summary>
	/// Static fields outlive scene loads, so these counters carry over unless this runs at the
	/// start of each game. It leaves the level start time, timers, word arrays, letter lists and
	/// the pause, finished and save flags untouched, so those must be set elsewhere.
	/// </summary>
	public static void resetValues()
	{
		GAME_wordCount = 0;
		GAME_wordsFound = 0;
		// Time.time counts seconds since the app started, not since the scene loaded, so the start
		// must be stamped here rather than assumed to be zero.
		GAME_start_time = Time.time;
		GAME_SCORE = 0;
		GAME_letterUseCount = 0;
		GAME_longestWordCount = 0;
		GAME_wordLengthSum = 0;
		GAME_wordInputFails = 0;
	}
}
