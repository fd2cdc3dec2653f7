/*
 * Builds a word from tapped letters, checks it against the level's word list on the physics step,
 * and scores or rejects it when it is sent. letterGOList records which letter object was used at
 * each typed position, so delete operations can re-show them. On a hit, GameData scores and
 * statistics are updated; on a miss, the word joins a batch of up to ten fail words. Each full
 * batch is sent with a hash to a web endpoint.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class wordController : MonoBehaviour {
	// A game object becomes an instance of this class by attaching it to an game object in Unity
	public GameObject gameGO;
	public Text wordText;
	public Text pointsTXT;
	public GameObject wordListGO;
	public GameObject wordPanelGO;
	public GameObject pointsWonPreGO; // Prefab
	public AudioSource errorSound;
	public AudioSource existsSound;
	public AudioSource successSound;
	public wordsMeterController fillerScript;
	public GameObject typingCoverGO;

	private AudioSource myAudio;
	private string hitWord;
	private bool wordHasBeenResetted;
	private int actualLetterCount;
	private string[] failWords;
	private int failWordCounter;

	private bool wordEntered;
	private bool pointsUpdated;

	/// <summary>
	/// Re-shows the letter object whose index letterGOList holds for the last typed position, sets
	/// that slot to 0 and trims one character.
	/// </summary>
	public void delLetter() {
		if (wordText.text.Length > 0) {
			Debug.Log ("wortlänge: "+wordText.text.Length+", aktiviere "+(wordText.text.Length-1));
			GameData.lettersGOList[GameData.letterGOList[wordText.text.Length-1]].SetActive(true);
			GameData.letterGOList[wordText.text.Length-1]=0;
			wordText.text=wordText.text.Substring(0,wordText.text.Length - 1);
		}
	}

	public void delWord() {
		// Clears all 16 slots; outside the "game" scene, a letter is re-shown only if it has been
		// used fewer than two times.
		for (Int32 a = 0; a < 16; a++) {
			GameData.letterGOList[a]=-1;
			if ((Application.loadedLevelName=="game" || GameData.lettersGOList[a].GetComponent<letterController>().usedAmount < 2) )  {
				GameData.lettersGOList[a].SetActive(true);
			}
			GameData.letterGOList[a]=-1;
		}
		wordText.text=string.Empty;
		pointsTXT.text = string.Empty;
		doExternalLetterReset ();
	}

	public void sendWord() {
		wordEntered = true;
	}

	public void addLetter(string letter) {
		playWordSound ();
		// After a submitted or rejected word, the first new letter clears any leftover text before
		// appending.
		if (wordHasBeenResetted && wordText.text != string.Empty) {
			wordText.text = string.Empty;
		}
		wordHasBeenResetted = false;
		wordText.text+=letter;
	}
	
	public void reset() {
		wordText.text = string.Empty;
	}

	public void sendFailWordsNow() {
		StartCoroutine (sendFailWords ());
		// StartCoroutine runs the coroutine up to its first yield, so the batch is read and
		// emptied before the counter returns to 0.
		failWordCounter = 0;
	}

	IEnumerator sendFailWords() {
		const string secretKey = "SECRET_KEY";
		const string wordsURL = "http://words.example/wordmania/failWords.php?";
		// Returns at once if nothing is queued; otherwise words are joined up to the first empty
		// slot, each followed by '|', and their slots are emptied.
		if (failWords[0]==string.Empty || failWords[0]==null) {
			yield break;
		}
		string word = string.Empty;
		for (int a = 0; a < 10; a++) {
			if (failWords [a] != string.Empty && failWords [a] != null) {
				word += failWords [a]+"|";
				failWords [a] = string.Empty;
			} else {
				break; // Ist leer, ende schleife
			}
		}
		string lang;
		if (PlayerData.data.PLAYER_language != string.Empty) {
			lang = PlayerData.data.PLAYER_language.ToLower ();
		} else {
			yield break;
		}
		// The MD5 covers language, joined words and the key, and is sent in the query string
		// beside them.
		string hash = MD5.Md5Sum (lang + word + secretKey);
		string post_url = wordsURL + "lang=" + lang + "&word=" + word + "&hash=" + hash;
		WWW hs_post = new WWW (post_url);
		yield return hs_post;
	}

	// Private functions
	private void playWordSound() {
		// Pitch rises by 0.1 per letter already typed, so with three letters typed the next one
		// plays at 1.3.
		myAudio.pitch = 1.0f + (wordText.text.Length * 0.1f);
		myAudio.Play ();
	}

	private void spawnPoints(string points) {
		// The points popup appears only for the "stages" game type and destroys itself after 0.9
		// seconds.
		if (PlayerData.data.GAME_type=="stages") {
			GameObject p = Instantiate(pointsWonPreGO, wordPanelGO.transform.position, Quaternion.identity) as GameObject;
			p.transform.SetParent(wordPanelGO.transform, true);
			p.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			// Text aktuallisieren:
			p.GetComponentInChildren <Transform>().Find("points").GetComponent<Text>().text = "+"+points;
			p.GetComponentInChildren <Transform>().Find("points shadow").GetComponent<Text>().text = "+"+points;
			Destroy (p, 0.9f);
		}
	}
	
	// Checks if passed word is in the level
	// Sets hitWord to the word or empty string
	IEnumerator checkForWord(string checkWord) {
		// The lookup ignores case; in the "stages" scene, a word in the player's saved list
		// replaces a hit with "_exists_". hitWord is set before the first yield, so it is ready
		// when StartCoroutine returns.
		string result = string.Empty;
		if (GameData.wordsArr != null) {
			for (int a = 0; a < GameData.wordsArr.Length; a++) {
				if (GameData.wordsArr [a].ToLower() == checkWord.ToLower() && GameData.wordsArr [a] != string.Empty) {
					result = checkWord;
					break;
				}
			}
		}
		// If already found, result is "_exists_"
		if (Application.loadedLevelName == "stages") {
			for (int b=0; b < PlayerData.data.foundWords.Count; b++) {
				if (checkWord.ToLower() == PlayerData.data.foundWords[b].ToLower()) {
					result = "_exists_";
					break;
				}
			}
		}		
		hitWord = result;
		yield return new WaitForFixedUpdate();
	}

	// wordHitDouble checks if a word is in found words list
	// Checks the found words list
	private bool wordHitDouble(string word) {
		// Only the first GAME_wordCount entries of GameData.foundWords are compared, then in
		// stages also the player's saved words.
		for (int a = 0; a < GameData.GAME_wordCount; a++) {
			if (GameData.foundWords [a].ToLower() == word.ToLower()) {
				return true;
			}
		}
		if (Application.loadedLevelName == "stages") {
			for (int a=0; a < PlayerData.data.foundWords.Count; a++) {
				if (word.ToLower () == PlayerData.data.foundWords [a].ToLower ()) {
					return true;
				}
			}
		}
		// true means word is hit before
		return false;
	}

	private void updateLetterUsage() {
		// Every letter object hidden at submission counts as used once by the accepted word.
		for (int a = 0; a < 16; a++) {
			if (GameData.lettersGOList[a].activeSelf == false) {
				GameData.lettersGOList [a].GetComponent<letterController> ().usedAmount++;
			}
		}
	}

	private bool isLvlFinished() {
		// A stage counts as finished once all 16 letters have been used in at least one accepted
		// word.
		for (int a = 0; a < 16; a++) {
			if (GameData.lettersGOList [a].GetComponent<letterController> ().usedAmount < 1) {
				return false;
			}
		}
		return true;
	}

	private void doExternalLetterReset() {
		if (Application.loadedLevelName=="game") {
			gameGO.GetComponent<gameController>().doLetterReset();
		} else if (Application.loadedLevelName=="stages") {
			gameGO.GetComponent<stagesController>().doLetterReset();
		} else if (Application.loadedLevelName=="timed") {
			gameGO.GetComponent<timedController>().doLetterReset();
		}
	}

	// Initializations
	void Start () {
		// failWords holds one batch of ten; the counter returns to 0 whenever a batch is sent.
		failWords = new string[10];
		failWordCounter = 0;
		wordEntered = false;
		pointsUpdated = true;
		myAudio = gameObject.GetComponent<AudioSource>();
		wordText.text = string.Empty;
		if (pointsTXT != null) {
			pointsTXT.text = string.Empty;
		}
		hitWord = string.Empty;
		wordHasBeenResetted = true;
		actualLetterCount = 0;
	}
	
	// Check for word - function ;)
	void FixedUpdate () {
		// test if word hits
		if (wordText.text.Length != actualLetterCount) {
			// Words are only checked from three letters up; shorter input clears hitWord.
			if (wordText.text.Length > 2) {
				StartCoroutine(checkForWord(wordText.text));
			} else {
				hitWord = string.Empty;
			}
			// Storing the length makes the check run once per length change, not every step.
			actualLetterCount = wordText.text.Length;
			pointsTXT.text = string.Empty;
			pointsUpdated = false;
		}
		// Points show in stages after a change, or are cleared once the word drops below three
		// letters; a five-letter hit shows 50.
		if ((Application.loadedLevelName == "stages" && pointsUpdated == false) || (wordText.text.Length < 3 && pointsTXT.text != string.Empty)) {
			if (wordText.text.Length>2 && hitWord != string.Empty && hitWord != "_exists_") {
				if (pointsTXT!=null) {
					pointsTXT.text = (wordText.text.Length * 10)+"";
				}
			}
			if (hitWord == "_exists_") {
				pointsTXT.text = "--";
			}
			if (wordText.text.Length<3) {
				pointsTXT.text = string.Empty;
			}
			pointsUpdated = true;
		}
		if (Application.loadedLevelName == "timed") {
			// Timed mode submits after 1.5 seconds without input, or as soon as the word is a hit.
			if ((GameData.GAME_last_input+1.5f < Time.time && wordText.text.Length>0) || (hitWord != string.Empty && hitWord != "_exists_")) {
				wordEntered = true;
				pointsUpdated = false;
			}
		}
		// Checks the word
		if (wordEntered) {
			// In stages, a match that was already found is only signalled and discarded, with no
			// score.
			if (hitWord != string.Empty) {
				if (Application.loadedLevelName == "stages" && wordHitDouble (wordText.text) == true) {
					existsSound.Play ();
					hitWord = string.Empty;
					pointsTXT.text=string.Empty;
					wordText.text = string.Empty;
					actualLetterCount = 0;
					wordHasBeenResetted = true;
					GameData.GAME_isTyping = false;
					wordEntered = false;
				} else {
					successSound.Play ();
					if (Application.loadedLevelName == "stages") {
						updateLetterUsage ();
						if (isLvlFinished () == true) {
							GameData.STAGES_level_finished = true;
						}
					}
					wordEntered = false;
					GameData.GAME_isTyping = false;
					GameData.GAME_wordsFound++;
					// Each letter scores 10, so a six-letter word adds 60.
					GameData.GAME_SCORE += wordText.text.Length * 10;
					GameData.GAME_save_needed = true;
					GameData.GAME_last_word_found=Time.time;
					spawnPoints((wordText.text.Length*10)+"");
					if (wordText.text.Length >  GameData.GAME_longestWordCount) {
						GameData.GAME_longestWordCount=wordText.text.Length;
					}
					GameData.GAME_wordLengthSum+=wordText.text.Length;
					if (typingCoverGO!=null) {
						typingCoverGO.SetActive(true);
					}
					if (fillerScript != null) {
						fillerScript.updateFillAmount ();
					}
					if (GameData.wordListWordsGO != null) {
						wordListGO.GetComponent<wordListController> ().updateWord (wordText.text);
					}
					// The length is kept before the text is cleared, for the lifetime PlayerPrefs
					// statistics.
					int foundLength = wordText.text.Length;
					wordText.text = string.Empty;
					hitWord = string.Empty;
					actualLetterCount = 0;
					wordHasBeenResetted = true;
					doExternalLetterReset ();
					PlayerPrefs.SetInt("foundWords", PlayerPrefs.GetInt("foundWords")+1 );
					PlayerPrefs.SetInt("lettersTyped", PlayerPrefs.GetInt("lettersTyped")+ foundLength );
				}
			} else {
				// New words of three or more letters join the fail batch; the tenth fills it and
				// triggers a send.
				bool oldword = false;
				if (wordText.text.Length>2) {
					if (wordHitDouble(wordText.text) == true) {
						existsSound.Play ();
						oldword = true;
					} else {
						errorSound.Play ();
					}
				}
				if (oldword == false && wordText.text.Length>2) {
					failWords[failWordCounter]=wordText.text.ToLower();
					failWordCounter++;
				}
				if (failWordCounter >= 10) {
					StartCoroutine(sendFailWords());
					failWordCounter = 0;
				}
				GameData.GAME_isTyping = false;
				// Any rejection, short words included, counts as an input fail and adds its length
				// to the length sum.
				GameData.GAME_wordInputFails++;
				GameData.GAME_wordLengthSum+=wordText.text.Length;
				wordText.text = string.Empty;
				actualLetterCount = 0;
				wordHasBeenResetted = true;
				hitWord = string.Empty;
				wordEntered = false;
				doExternalLetterReset ();
			}
		}
		// In the game and timed scenes, the typing cover shown after a hit is lifted 0.5 seconds
		// after the last found word.
		if (Application.loadedLevelName=="game" || Application.loadedLevelName=="timed") {
			if (typingCoverGO!=null && GameData.GAME_last_word_found + 0.5f < Time.time && typingCoverGO.activeSelf==true) {
				typingCoverGO.SetActive(false);
			}
		}
	}
}
