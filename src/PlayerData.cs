/*
 * Keeps the player's settings, progress and scores in one persistent object that the controllers
 * read and write through the static data field. Language, the audio toggles and the two day
 * counters go to PlayerPrefs. Nickname, unlock flags, stars and scores are copied into a
 * PlayerRecord and written as JSON to PlayerData.dat under the persistent data path. Load runs
 * once, from Awake of the first instance, and SaveData runs directly or from FixedUpdate when
 * saveNow or valuesChanged is raised. The four audio toggle methods only raise saveNow, so their
 * changes reach storage on the next physics step.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PlayerData : MonoBehaviour {
	
	// General Variables
	public static PlayerData data;
	/// <summary>
	/// Requests a save on the next FixedUpdate, which clears it after saving.
	/// </summary>
	public bool saveNow;
	/// <summary>
	/// Requests a throttled save: while this is set, FixedUpdate saves at most once every 2
	/// seconds.
	/// </summary>
	public bool valuesChanged;
	
	// single player

	public int GAME_selectedLevel;
	public string GAME_type;
	public string GAME_word;
	public int GAME_words_find;
	public float lastInterAdPlayed;
	public float lastVideoAdPlayed;
	public int STAGES_level;
	public float STAGES_timer;
	public List<string> foundWords;
	
	// Game variables only storead local
	public bool GAME_music_enabled;
	public bool GAME_sounds_enabled;
	public int STAGES_TODAY_day;
	public int TIMED_TODAY_day;
	
	// Player variables stored in the data file
	public string PLAYER_language;
	public string PLAYER_nick;
	public string PLAYER_gender;
	public bool PLAYER_adFree;
	public bool PLAYER_wordsUnlocked;
	public int PLAYER_DB_ID;
	public int PLAYER_stars;
		public int STAGES_ALLTIME_lvl;
		public int STAGES_ALLTIME_score;
		public int STAGES_TODAY_lvl;
		public int STAGES_TODAY_score;
		public int TIMED_ALLTIME_score;
		public int TIMED_TODAY_score;
        /// <summary>
        /// Time of the last throttled save; it starts at 0, so the first request saves once
        /// Time.time passes 2.
        /// </summary>
        private float valuesChangedTimer;

    

	public void enableMusic() {
		
		GAME_music_enabled = true;
		saveNow = true;
		
	}
	
	public void disableMusic() {
		
		GAME_music_enabled = false;
		saveNow = true;
		
	}
	
	public void enableSounds() {
		
		GAME_sounds_enabled = true;
		saveNow = true;
		
	}
	
	public void disableSounds() {
		
		GAME_sounds_enabled = false;
		saveNow = true;
		
	}
	
	/// <summary>
	/// Clears every PlayerPrefs key, including the level star flags read by levelSelectController,
	/// then resets the profile fields and rewrites both stores; level and score fields are not
	/// touched and go back into the file as they are.
	/// </summary>
	public void resetPlayerSettings() {
		
		PlayerPrefs.DeleteAll();
		
		PLAYER_nick = string.Empty;
		PLAYER_gender = string.Empty;
		PLAYER_language = string.Empty;
		PLAYER_adFree = false;
		PLAYER_wordsUnlocked = false;
		PLAYER_DB_ID = 0;
		PLAYER_stars = 0;
		GAME_music_enabled = true;
		GAME_sounds_enabled = true;
		
		SaveData();
		
	}
	
	/// <summary>
	/// The first instance survives scene loads, becomes data and loads saved values; any later copy
	/// destroys its own GameObject.
	/// </summary>
	void Awake() {

		if (data == null){
			DontDestroyOnLoad (gameObject);
			data = this;
			
            Load();
		} else if (data != this){
			Destroy (gameObject);
		}
		
	}

    void Start() {

        AudioListener.volume = 1f;

    }
	
	
	/// <summary>
	/// Writes both stores synchronously, replacing the whole JSON file each time.
	/// </summary>
	public void SaveData() {
		
		PlayerPrefs.SetString("PLAYER_lang", PLAYER_language);
		
		if (GAME_music_enabled == true)
			PlayerPrefs.SetString("GAME_music_enabled", "yes");
		else
			PlayerPrefs.SetString("GAME_music_enabled", "no");
			
		if (GAME_sounds_enabled == true)
			PlayerPrefs.SetString("GAME_sounds_enabled", "yes");
		else
			PlayerPrefs.SetString("GAME_sounds_enabled", "no");
			
		PlayerPrefs.SetInt("STAGES_TODAY_day", STAGES_TODAY_day);
		PlayerPrefs.SetInt("TIMED_TODAY_day", TIMED_TODAY_day);
		
		var data = new PlayerRecord();
		
		data.PLAYER_nick = PLAYER_nick;
		data.PLAYER_gender = PLAYER_gender;
		// Booleans are kept in the record as the strings yes and no.
		if (PLAYER_adFree == true) data.PLAYER_adFree = "yes";
		else data.PLAYER_adFree = "no";
		if (PLAYER_wordsUnlocked == true) data.PLAYER_wordsUnlocked = "yes";
		else data.PLAYER_wordsUnlocked = "no";
		data.PLAYER_DB_ID = PLAYER_DB_ID;
		data.PLAYER_stars = PLAYER_stars;
		data.STAGES_ALLTIME_lvl = STAGES_ALLTIME_lvl;
		data.STAGES_ALLTIME_score = STAGES_ALLTIME_score;
		data.STAGES_TODAY_lvl = STAGES_TODAY_lvl;
		data.STAGES_TODAY_score = STAGES_TODAY_score;
		data.TIMED_ALLTIME_score = TIMED_ALLTIME_score;
		data.TIMED_TODAY_score = TIMED_TODAY_score;
		
		string json = JsonUtility.ToJson(data);
		File.WriteAllText(Application.persistentDataPath + "/PlayerData.dat", json);
	}
	
	public void Load() {

		PLAYER_language = PlayerPrefs.GetString("PLAYER_lang");
		
		// PlayerPrefs.GetString returns an empty string for a missing key, so music starts on
		// until a no is stored; any stored value other than yes or empty turns it off.
		if (PlayerPrefs.GetString("GAME_music_enabled") == "yes" || PlayerPrefs.GetString("GAME_music_enabled") == string.Empty) GAME_music_enabled = true;
		else GAME_music_enabled = false;
		
		if (PlayerPrefs.GetString("GAME_sounds_enabled") == "yes" || PlayerPrefs.GetString("GAME_sounds_enabled") == string.Empty) GAME_sounds_enabled = true;
		else GAME_sounds_enabled = false;
			
		STAGES_TODAY_day = PlayerPrefs.GetInt("STAGES_TODAY_day");
		TIMED_TODAY_day = PlayerPrefs.GetInt("TIMED_TODAY_day");
		
		// Without the file, the file-backed fields keep their current values.
		if (File.Exists (Application.persistentDataPath + "/PlayerData.dat")) {
			string json = File.ReadAllText(Application.persistentDataPath + "/PlayerData.dat");
			PlayerRecord data = JsonUtility.FromJson<PlayerRecord>(json);
			
			PLAYER_nick = data.PLAYER_nick;
		PLAYER_gender = data.PLAYER_gender;
		// Any value other than yes, including a missing one, loads as false.
		if (data.PLAYER_adFree == "yes") PLAYER_adFree = true;
		else PLAYER_adFree = false;
		if (data.PLAYER_wordsUnlocked == "yes") PLAYER_wordsUnlocked = true;
		else PLAYER_wordsUnlocked = false;
		PLAYER_DB_ID = data.PLAYER_DB_ID;
		PLAYER_stars = data.PLAYER_stars;
		STAGES_ALLTIME_lvl = data.STAGES_ALLTIME_lvl;
		STAGES_ALLTIME_score = data.STAGES_ALLTIME_score;
		STAGES_TODAY_lvl = data.STAGES_TODAY_lvl;
		STAGES_TODAY_score = data.STAGES_TODAY_score;
		TIMED_ALLTIME_score = data.TIMED_ALLTIME_score;
		TIMED_TODAY_score = data.TIMED_TODAY_score;
			
		}
		
	}
	
	/// <summary>
	/// An explicit saveNow does not reset the throttle timer, so a pending valuesChanged can save a
	/// second time in the same step.
	/// </summary>
	void FixedUpdate() {
		
		
		
		if (saveNow) {
			
			SaveData();
			
			saveNow = false;
			
		}

        // Example: last throttled save at 10 s and a change flagged at 10.5 s, so the save waits
        // for the first step after 12 s.
        if (valuesChanged == true && valuesChangedTimer + 2f < Time.time) {
            
            SaveData();
            valuesChanged = false;
            valuesChangedTimer = Time.time;

        }
		
	}
	
	
}

/// <summary>
/// JsonUtility uses these field names as JSON keys, so renaming one leaves that value at its
/// default when an existing file is loaded.
/// </summary>
[Serializable]
class PlayerRecord {
	
	// Player variables stored in the data file
	public string PLAYER_language;
	public string PLAYER_nick;
	public string PLAYER_gender;
	public string PLAYER_adFree;
	public string PLAYER_wordsUnlocked;
	public int PLAYER_DB_ID;
	public int PLAYER_stars;
		public int STAGES_ALLTIME_lvl;
		public int STAGES_ALLTIME_score;
		public int STAGES_TODAY_lvl;
		public int STAGES_TODAY_score;
		public int TIMED_ALLTIME_score;
		public int TIMED_TODAY_score;
	
}
