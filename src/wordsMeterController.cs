/*
 * Drives a word meter whose fill is words found divided by words needed, and which only rises.
 * Crossing 37.5%, 62.5% and 87.5% awards a star, at most once per star per level. Each award adds
 * a player star, flags a save, raises the world's PlayerPrefs total and records the star as done,
 * so Start hides it on later visits. FixedUpdate polls after a 0.1 second delay, and
 * wordController also calls updateFillAmount after each hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class wordsMeterController : MonoBehaviour {
	public Image filler;
	public GameObject star1GO;
	public GameObject star2GO;
	public GameObject star3GO;
	public messagesController messages;

	private float lastFilling;
	private float startTime;
	private AudioSource myAudio;

	public void updateFillAmount() {
		float newFill = getFillAmount ();
		// Because only a higher value is applied, the bar never shrinks.
		if (newFill > lastFilling) {
			lastFilling = newFill;
			filler.fillAmount = newFill;

			// Check Stars
			if (star1GO != null) {
				// The star checks run only when star1GO is assigned, and then star2GO and star3GO
				// must be assigned too.
				if (star1GO.activeSelf && filler.fillAmount>=0.375f) {
					myAudio.Play();
					PlayerData.data.PLAYER_stars++;
					PlayerData.data.saveNow=true;
					star1GO.SetActive(false);
					addWorldStars();
					PlayerPrefs.SetString("star1_lvl"+PlayerData.data.GAME_selectedLevel+"_done","yes");
				}
				if (star2GO.activeSelf && filler.fillAmount>=0.625f) {
					myAudio.Play();
					PlayerData.data.PLAYER_stars++;
					PlayerData.data.saveNow=true;
					star2GO.SetActive(false);
					addWorldStars();
					PlayerPrefs.SetString("star2_lvl"+PlayerData.data.GAME_selectedLevel+"_done","yes");
				}
				// One update can award several stars: with 8 of 10 needed words found, the fill is
				// 0.8, so stars 1 and 2 are awarded while star 3 waits for 0.875.
				if (star3GO.activeSelf && filler.fillAmount>=0.875f) {
					myAudio.Play();
					PlayerData.data.PLAYER_stars++;
					PlayerData.data.saveNow=true;
					addWorldStars();
					PlayerPrefs.SetString("star3_lvl"+PlayerData.data.GAME_selectedLevel+"_done","yes");
					star3GO.SetActive(false);
					if (PlayerData.data.GAME_selectedLevel==1) {
						messages.showMsgAllStarsDone();
					}
				}
			}
		}
	}

	/// <summary>
	/// Levels 1–15, 16–30, 31–45, 46–60 and 61–75 map to the five worlds; other level numbers add
	/// nothing.
	/// </summary>
	private void addWorldStars() {
		int ws;
		if (PlayerData.data.GAME_selectedLevel > 0 && PlayerData.data.GAME_selectedLevel <= 15) {
			ws=PlayerPrefs.GetInt("WorldStars_Beginner");
			ws++;
			PlayerPrefs.SetInt("WorldStars_Beginner",ws);
		} else if (PlayerData.data.GAME_selectedLevel > 15 && PlayerData.data.GAME_selectedLevel <= 30) {
			ws=PlayerPrefs.GetInt("WorldStars_Student");
			ws++;
			PlayerPrefs.SetInt("WorldStars_Student",ws);
		} else if (PlayerData.data.GAME_selectedLevel > 30 && PlayerData.data.GAME_selectedLevel <= 45) {
			ws=PlayerPrefs.GetInt("WorldStars_Teacher");
			ws++;
			PlayerPrefs.SetInt("WorldStars_Teacher",ws);
		} else if (PlayerData.data.GAME_selectedLevel > 45 && PlayerData.data.GAME_selectedLevel <= 60) {
			ws=PlayerPrefs.GetInt("WorldStars_Professional");
			ws++;
			PlayerPrefs.SetInt("WorldStars_Professional",ws);
		} else if (PlayerData.data.GAME_selectedLevel > 60 && PlayerData.data.GAME_selectedLevel <= 75) {
			ws=PlayerPrefs.GetInt("WorldStars_WordMania");
			ws++;
			PlayerPrefs.SetInt("WorldStars_WordMania",ws);
		}
	}

	private float getFillAmount() {
		// A non-zero GAME_words_find overrides the level's word count; if both are zero, the fill
		// stays 0 instead of dividing by zero.
		int needed=PlayerData.data.GAME_words_find;
		if (needed == 0) {
			needed = GameData.GAME_wordCount;
		}
		if (needed == 0) {
			return 0.0f;
		} else {
			return   ((float)GameData.GAME_wordsFound/ (float)needed);
		}
	}

	void Start () {
		startTime = Time.time;
		myAudio = gameObject.GetComponent<AudioSource>();
		if (star1GO != null) {
			if (PlayerData.data.GAME_selectedLevel > 0) {
				if (PlayerPrefs.GetString ("star1_lvl" + PlayerData.data.GAME_selectedLevel + "_done") == "yes") {
					star1GO.SetActive (false);
				}
				if (PlayerPrefs.GetString ("star2_lvl" + PlayerData.data.GAME_selectedLevel + "_done") == "yes") {
					star2GO.SetActive (false);
				}
				if (PlayerPrefs.GetString ("star3_lvl" + PlayerData.data.GAME_selectedLevel + "_done") == "yes") {
					star3GO.SetActive (false);
				}
			} else {
				star1GO.SetActive (false);
				star2GO.SetActive (false);
				star3GO.SetActive (false);
			}
		}
	}
	
	void FixedUpdate () {
		if (startTime+0.1f < Time.time) {
			updateFillAmount();
		}
	}
}
