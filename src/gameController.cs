/*
 * Runs one round of the word game. Start reads saved settings and starts a coroutine that fetches
 * the main word and its word list from the server, restores this level's saved progress, and
 * builds a list entry per word, with underscores for words not yet found. Update then creates the
 * letter tiles and reveals them one at a time, saves flagged progress, and decides when to show
 * video or interstitial ads. Word lists and tiles live in the static GameData, which the button
 * handlers for sorting, shuffling, blank toggling and saving also rewrite; after each list change
 * the entries are destroyed and rebuilt.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class gameController : MonoBehaviour {
	
	/// <summary>
	/// wordsLoaded is set once the server reply is parsed. displayFilled turns true when the last
	/// tile is revealed and false again on a shuffle. isFillingLetters marks that the tiles already
	/// exist, so Update only reveals them.
	/// </summary>
	private bool wordsLoaded;
	private bool displayFilled;
	private bool isFillingLetters;
	private float fillLettersStartTime;
	
	public GameObject letterPrefabGO;

	public GameObject letterAreaGO;
	
	public GameObject[] letterSlotGO;
	
	private int[] fillPosDone;
	
	public GameObject wordGO;
	public GameObject wordCounterGO;
	public GameObject loadingGO;
	
	public GameObject wordPrefabGO;
	
	public GameObject wordListContentGO;
	public GameObject wordListCoverGO;
	
	public GameObject blanksOnGO;
	public GameObject blanksOffGO;
	
	public AudioClip shufflingSND;
	
	private string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
	private string getWordsURL = "http://wordgame.example/wordmania/dataManager.php?"; //be sure to add a ? to your url

	public googleMobileAdsHandler gooAds;
	private float lastSaveTime;
	private bool initialAdPlayed;
	
	private string adcol_appId = "YOUR_ADCOLONY_APP_ID";
	private string adcol_zoneString = "YOUR_ADCOLONY_ZONE_ID";
	
	/// <summary>
	/// Saves first, then waits one second before loading the menu scene through Invoke.
	/// </summary>
	public void saveAndExit() {
		saveLvlData();
		Invoke("doLoadMenue",1.0f);
	}

	void doLoadMenue() {
		Application.LoadLevel("menue");
	}

	/// <summary>
	/// Only single-player runs with a level above 0 are stored. Keys are built from the level
	/// number; for example, level 3 gives Lvl_3_score and Lvl_3_foundWord_5. A word is written only
	/// if its entry does not start with an underscore, so blanks are never saved. Its key uses the
	/// word's current list index, which can change after sorting.
	/// </summary>
	private void saveLvlData() {
		if (PlayerData.data.GAME_type == "singleplayer" && PlayerData.data.GAME_selectedLevel > 0) {
			PlayerPrefs.SetInt("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_score",GameData.GAME_SCORE);
			PlayerPrefs.SetInt("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_foundWords",GameData.GAME_wordsFound);
			for (int i = 0; i < GameData.GAME_wordCount; i++) {
				if (GameData.foundWords[i] != string.Empty && GameData.foundWords[i].Substring(0,1) != "_") {
					PlayerPrefs.SetString("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_foundWord_"+i.ToString(),GameData.foundWords[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs after the server list is parsed and before configureWordArrays. Missing score keys read
	/// as 0. A restored word goes into foundWords and its wordsArr entry is cleared; sortWordArrays
	/// uses that empty entry to tell found words apart.
	/// </summary>
	private void loadFoundWords() {
		if (PlayerData.data.GAME_type == "singleplayer" && PlayerData.data.GAME_selectedLevel > 0) {
			GameData.GAME_SCORE = PlayerPrefs.GetInt("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_score");
			GameData.GAME_wordsFound = PlayerPrefs.GetInt("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_foundWords");
			for (int i = 0; i < GameData.GAME_wordCount; i++) {
				if (PlayerPrefs.HasKey("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_foundWord_"+i.ToString())) {
					// A word saved after sorting sits under its sorted position, so it is put back
					// where the server's list holds it.
					string foundWord = PlayerPrefs.GetString("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_foundWord_"+i.ToString());
					int j = System.Array.IndexOf(GameData.wordsArr, foundWord.ToLower());
					if (j < 0) continue;
					GameData.foundWords[j] = foundWord;
					GameData.wordsArr[j] = string.Empty;
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the choice as yes or no, which Start reads on the next load, then rebuilds the list
	/// so blank entries are shown or hidden under the new setting.
	/// </summary>
	public void enableDisableBlanks(string type) {
		if (type == "enable") {
			GameData.GAME_blanksEnabled = true;
			PlayerPrefs.SetString("blanks_enabled","yes");
		} else {
			GameData.GAME_blanksEnabled = false;
			PlayerPrefs.SetString("blanks_enabled","no");
		}
		foreach (GameObject go in GameData.wordListWordsGO)
			Destroy(go);
		respawnWordList();
	}
	
	/// <summary>
	/// type is letter or length. Any other value leaves the order unchanged but still rebuilds the
	/// list.
	/// </summary>
	public void orderWords(string type) {
		sortWordArrays(type);
		foreach (GameObject go in GameData.wordListWordsGO)
			Destroy(go);
		respawnWordList();
	}
	
	/// <summary>
	/// Hides all tiles, swaps each slot with a random other slot, moves the tiles onto the slot
	/// positions and restarts the timed reveal. isFillingLetters stays true, so Update resumes
	/// fillLetters instead of creating new tiles.
	/// </summary>
	public void shuffleLetters() {
		// exchange List items
		GetComponent<AudioSource>().PlayOneShot(shufflingSND);
		for (int i = 0; i < GameData.mainWord.Length; i++) {
			GameData.lettersGOList[i].SetActive(false);
		}
		for (int i = 0; i < GameData.mainWord.Length; i++) {
			GameObject tmp = GameData.lettersGOList[i];
			int randomIndex = 0;
			// Draws again until the partner is neither slot 0 nor the current slot.
			while (randomIndex == 0 || randomIndex == i) {
				randomIndex = Random.Range(0,GameData.mainWord.Length);
			}
			GameData.lettersGOList[i] = GameData.lettersGOList[randomIndex];
			GameData.lettersGOList[i].GetComponent<letterController>().letterID = i;
			GameData.lettersGOList[randomIndex] = tmp;
		}
		// exchange List position
		for (int i = 0; i < GameData.mainWord.Length; i++) {
			GameData.lettersGOList[i].transform.position = letterSlotGO[i].transform.position;
		}
		displayFilled = false;
		fillLettersStartTime = Time.time;
		fillPosDone = new int[GameData.mainWord.Length];
	}
	
	/// <summary>
	/// Shows every tile again and marks each typed position as empty with -1. This is the same
	/// table that addLetter in letterController fills with tile IDs.
	/// </summary>
	public void doLetterReset() {
		if (GameData.lettersGOList != null) {
			for (int i = 0; i < GameData.mainWord.Length; i++) {
				if (GameData.lettersGOList[i] != null)
					GameData.lettersGOList[i].SetActive(true);
				GameData.letterGOList[i] = -1;
			}
		}
	}
	
	/// <summary>
	/// Requests the round's data and waits for the reply inside the coroutine, so Update keeps
	/// running while loadingGO and the list cover are shown.
	/// </summary>
	private IEnumerator getRandomWordsFromDB() {
		int wordLength = 16;
		
		string lang;
		if (PlayerData.data.PLAYER_language != string.Empty)
			lang = PlayerData.data.PLAYER_language.ToLower();
		else
			lang = "en";
		
		int countMax;
		// When a specific word has been chosen, length and count are sent as 0; otherwise they are
		// 16 and 200.
		if (PlayerData.data.GAME_word != string.Empty) {
			wordLength = 0;
			countMax = 0;
		} else {
			wordLength = 16;
			countMax = 200;
		}
		loadingGO.SetActive(true);
		wordListCoverGO.SetActive(true);
	
		// The hash is an MD5 over the same values sent in the query, followed by the secret key,
		// and it is sent as the hash parameter.
		string hash = MD5.Md5Sum(lang+PlayerData.data.GAME_word+wordLength+countMax+secretKey);
		string post_url = getWordsURL + "lang="+lang + "&word="+PlayerData.data.GAME_word + "&length="+wordLength + "&count="+countMax + "&hash="+hash;
	
		WWW hs_post = new WWW(post_url);
        hs_post.threadPriority = ThreadPriority.Low;
 		yield return hs_post;
		string erg = WWW.UnEscapeURL(hs_post.text);

		// The reply is the main word followed by words, each ended by |||. For abc|||ab|||ba|||
		// the main word is a shuffle of abc, the split gives ab, ba and an empty last part, and
		// the word count is 2.
		if(erg.Contains("|||")) {
			GameData.mainWord = RandomStringTool.RandomizeString(erg.Substring(0,erg.IndexOf("|||")));
			string dataString = erg.Substring(erg.IndexOf("|||")+3,erg.Length-erg.IndexOf("|||")-3);
			string[] splitString = dataString.Split(new string[] {"|||"}, System.StringSplitOptions.None);
			GameData.wordsArr = new string[splitString.Length-1];
			GameData.foundWords = new string[splitString.Length-1];
			GameData.wordListWordsGO = new GameObject[splitString.Length-1];
			GameData.GAME_wordCount = splitString.Length-1;
			
			GameData.wordsArr = splitString;

			splitString = null;
			
			wordsLoaded = true;
			loadFoundWords();
		} else {
			// Without a separator wordsLoaded stays false, so Update never builds tiles.
			Debug.Log("no data from DB");
		}
		
		if (wordsLoaded) {
			loadingGO.SetActive(false);
			configureWordArrays();
		}
	}
	
	/// <summary>
	/// Called each frame from Update until displayFilled is set. Tile i becomes visible once i
	/// times 0.05 seconds have passed since fillLettersStartTime; with 6 letters, for example, the
	/// last tile shows after 0.25 seconds. The loop stops at the first tile not yet due, and
	/// reaching the last index sets displayFilled.
	/// </summary>
	private void fillLetters() {
		// This branch draws a random order of distinct positions, drawing again whenever a value
		// is already taken.
		if (fillPosDone[0] == 0)
		{
			fillPosDone[0] = Random.Range(0,GameData.mainWord.Length);
			for (int i =1;i<GameData.mainWord.Length;i++)
			{
				int nextInt = -1;
				bool doAgain = true;
				while (nextInt == -1 || doAgain) {
					doAgain = false;
					nextInt = Random.Range(0,GameData.mainWord.Length);
					for (int j=0;j<i;j++)
					{
						if (fillPosDone[j] == nextInt)
							doAgain = true;
					}
				}
				fillPosDone[i] = nextInt;
			}
		}

		for (int i = 0; i < GameData.mainWord.Length; i++)
		{
			if (fillLettersStartTime + i*0.05f < Time.time)
			{
				GameData.lettersGOList[i].SetActive(true);
				GameData.lettersGOList[i].GetComponent<letterController>().letterID = i;
			} else 
				break;
			if (i == GameData.mainWord.Length-1)
			{
				displayFilled = true;
			}
		}
	}
	
	/// <summary>
	/// Returns true when a should sort after b, ignoring case, by walking both strings until a
	/// character differs. cat against car differs at t and r, giving true. car against cart runs
	/// out of a first, giving false, while cart against car gives true, so a prefix sorts first.
	/// Equal strings also return true.
	/// </summary>
	private bool compareStrings(string a, string b) {
		a = a.ToLower();
		b = b.ToLower();
	    int index = 0;
    	while (string.Compare(a.Substring(index, 1), b.Substring(index, 1)) == 0
        	  ) {
	        if (index == b.Length - 1) {
    	        return true;
	        }
    	    else if (index == a.Length - 1) {
				return false;
			}
	        index += 1;
    	}
	    if (string.Compare(a.Substring(index, 1), b.Substring(index, 1)) > 0)
    	{
        	return true;
	    }
    	return false;
	}
	
	/// <summary>
	/// The sort key is the word itself while it is not yet found, or the lowercased found word once
	/// wordsArr holds an empty entry for it, so every word sorts by its text either way.
	/// </summary>
	private void sortWordArrays(string type) {
		string[] sortArr = new string[GameData.wordsArr.Length];
		for (int i = 0; i < GameData.GAME_wordCount; i++) {
			if (GameData.wordsArr[i].Length > 0)
				sortArr[i] = GameData.wordsArr[i];
			else
				sortArr[i] = GameData.foundWords[i].ToLower();
		}
		if (type == "letter") {
			for (int i = 1; i < GameData.GAME_wordCount; i++) {
				for (int j = 1; j < GameData.GAME_wordCount; j++) {
					// Bubble sort over the keys, moving the keys, wordsArr and foundWords together so
					// their indices stay paired.
					if (compareStrings(sortArr[j-1],sortArr[j])) {
						(sortArr[j-1], sortArr[j]) = (sortArr[j], sortArr[j-1]);
						string tmp1 = GameData.wordsArr[j-1];
						string tmp2 = GameData.foundWords[j-1];
						GameData.wordsArr[j-1] = GameData.wordsArr[j];
						GameData.foundWords[j-1] = GameData.foundWords[j];
						GameData.wordsArr[j] = tmp1;
						GameData.foundWords[j] = tmp2;
					}
				}
			}
		} else if (type == "length") {
			for (int i = 1; i < GameData.GAME_wordCount; i++) {
				// Insertion sort by key length, moving the keys with the words.
				for (int j = i; j > 0 ; j--) {
					if (sortArr[j-1].Length > sortArr[j].Length) {
						(sortArr[j-1], sortArr[j]) = (sortArr[j], sortArr[j-1]);
						string tmp1 = GameData.wordsArr[j-1];
						string tmp2 = GameData.foundWords[j-1];
						GameData.wordsArr[j-1] = GameData.wordsArr[j];
						GameData.foundWords[j-1] = GameData.foundWords[j];
						GameData.wordsArr[j] = tmp1;
						GameData.foundWords[j] = tmp2;
					} else
						break;
				}
			}
		}
		sortArr = null;
	}
	
	/// <summary>
	/// Rebuilds list entries from foundWords after callers destroy the old ones. At most 2000
	/// entries are created, and those starting with an underscore are hidden while blanks are off.
	/// </summary>
	private void respawnWordList() {
		for (int i = 0; i < GameData.GAME_wordCount; i++) {
			if (i < 2000) {
				GameData.wordListWordsGO[i] = Instantiate(wordPrefabGO,new Vector3(0,0,0),Quaternion.identity) as GameObject;
				GameData.wordListWordsGO[i].transform.SetParent(wordListContentGO.transform,true);
				GameData.wordListWordsGO[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.foundWords[i];
				GameData.wordListWordsGO[i].transform.localScale = new Vector3(1,1,1);
				if(!GameData.GAME_blanksEnabled && GameData.foundWords[i].Substring(0,1) == "_")
					GameData.wordListWordsGO[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Fills each unfound word with one underscore per letter, so cat becomes three underscores. It
	/// then creates the word's list entry and finally removes the cover. Entries already set by
	/// loadFoundWords keep their text.
	/// </summary>
	private void configureWordArrays() {
		for (int i = 0; i < GameData.GAME_wordCount; i++) {
			if (GameData.foundWords[i] == null || GameData.foundWords[i] == string.Empty) {
				GameData.foundWords[i] = string.Empty;
				for (int j = 0; j < GameData.wordsArr[i].Length; j++) {
					GameData.foundWords[i] += "_";
				}
			}
			if (i < 2000) {
				GameData.wordListWordsGO[i] = Instantiate(wordPrefabGO,new Vector3(0,0,0),Quaternion.identity) as GameObject;
				GameData.wordListWordsGO[i].transform.SetParent(wordListContentGO.transform,true);
				GameData.wordListWordsGO[i].transform.localScale = new Vector3(1,1,1);
				GameData.wordListWordsGO[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.foundWords[i];
				if(!GameData.GAME_blanksEnabled && (GameData.foundWords[i] == string.Empty || GameData.foundWords[i].Substring(0,1) == "_"))
					GameData.wordListWordsGO[i].SetActive(false);
			}
		}
		wordListCoverGO.SetActive(false);
	}
	
	/// <summary>
	/// Creates one hidden tile per main-word letter at its slot, showing the uppercase letter and
	/// linked to the word display; fillLetters reveals the tiles later. letterSlotGO needs at least
	/// as many slots as the main word has letters.
	/// </summary>
	private void initiateLetters() {
		GameData.letterGOList = new int[GameData.mainWord.Length];
		GameData.lettersGOList = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < GameData.mainWord.Length; i++) {
			GameData.letterGOList[i] = 0;
			GameData.lettersGOList.Add((Instantiate(letterPrefabGO,letterSlotGO[i].transform.position,Quaternion.identity)) as GameObject);
			GameData.lettersGOList[i].transform.SetParent(letterAreaGO.transform,true);
			GameData.lettersGOList[i].GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			GameData.lettersGOList[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.mainWord[i].ToString().ToUpper();
			GameData.lettersGOList[i].GetComponent<letterController>().letterValue = GameData.mainWord[i].ToString().ToUpper();
			GameData.lettersGOList[i].GetComponent<letterController>().word = wordGO.GetComponent<wordController>();
			GameData.lettersGOList[i].SetActive(false);
		}
		isFillingLetters = false;
	}
	
	/// <summary>
	/// Reads the saved blank setting and shows the button for the opposite choice, then starts the
	/// download. Tile building waits for wordsLoaded in Update.
	/// </summary>
	void Start () {
		GameData.resetValues();
		
		if (PlayerPrefs.GetString("initialAdPlayed") == "yes")
			initialAdPlayed = true;
		else
			initialAdPlayed = false;

		if (PlayerPrefs.GetString("blanks_enabled") == "yes") {
				GameData.GAME_blanksEnabled = true;
				blanksOnGO.SetActive(false);
				blanksOffGO.SetActive(true);
		} else {
				GameData.GAME_blanksEnabled = false;
				blanksOnGO.SetActive(true);
				blanksOffGO.SetActive(false);
		}
		
		lastSaveTime = Time.time;
		GameData.GAME_save_needed = false;
		
		displayFilled = false;
		wordsLoaded = false;
		StartCoroutine(getRandomWordsFromDB());
		
		if (!PlayerData.data.PLAYER_adFree) {
			// VideoAdManager Init
			AdColony.Configure("version:1.0,store:google", adcol_appId, new string[] {adcol_zoneString});
			
			// InterstitialAdManager Init
			if(!gooAds.isInterstitialAvailable())
				gooAds.RequestInterstitial("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		}
		
		// Counts how many times this scene has started, across sessions.
		PlayerPrefs.SetInt("zenStarted",PlayerPrefs.GetInt("zenStarted")+1);
	}

	/// <summary>
	/// A video ad needs a ready video, more than 120 seconds since the tiles were filled, and 5
	/// idle seconds. The first video plays as soon as these hold; later ones need 900 seconds since
	/// the last video. Playing a video resets the idle timer.
	/// </summary>
	void Update () {
		if (!PlayerData.data.PLAYER_adFree) {
			// VideoAdManager
				if ((AdColony.IsVideoAvailable(adcol_zoneString))
				    && GameData.GAME_start_time+120 < Time.time
				    && ((!initialAdPlayed && GameData.GAME_last_input+5.0f < Time.time)
					    || (initialAdPlayed
						    && PlayerData.data.lastVideoAdPlayed+900 < Time.time && GameData.GAME_last_input+5.0f < Time.time))) {
						if (!initialAdPlayed) {
							PlayerPrefs.SetString("initialAdPlayed","yes");
							initialAdPlayed = true;
						}
							
						PlayerData.data.lastVideoAdPlayed = Time.time;
						AdColony.ShowVideoAd(adcol_zoneString);
						GameData.GAME_last_input = Time.time;
				} else if (gooAds.isInterstitialAvailable()
					&& GameData.GAME_start_time+120 < Time.time
					&& initialAdPlayed
					&& PlayerData.data.lastInterAdPlayed+600 < Time.time
					&& PlayerData.data.lastVideoAdPlayed+600 < Time.time
					&& GameData.GAME_last_input+3.0f < Time.time)
				{
					if (!initialAdPlayed) {
						PlayerPrefs.SetString("initialAdPlayed","yes");
						initialAdPlayed = true;
					}
					// An interstitial needs the first video already played, 600 seconds since both
					// the last interstitial and the last video, and 3 idle seconds.
					gooAds.ShowInterstitial();
				}
		}
		
		
		// Progress flagged elsewhere as needing a save is written at most once every 10 seconds.
		if (GameData.GAME_save_needed && lastSaveTime+10.0f < Time.time) {
			saveLvlData();
			lastSaveTime = Time.time;
			GameData.GAME_save_needed = false;
		}
		// The first pass builds the tiles and starts the reveal clock; later passes reveal them.
		// Once all tiles are shown, the word counter is refreshed and the game start time used by
		// the ad timers is set.
		if (wordsLoaded && !displayFilled) {
			if (!isFillingLetters) {
				GetComponent<AudioSource>().PlayOneShot(shufflingSND);
				initiateLetters();
				fillLettersStartTime = Time.time;
				isFillingLetters = true;
				fillPosDone = new int[GameData.mainWord.Length];
			} else {
				fillLetters();
				if (displayFilled) {
					wordCounterGO.GetComponent<displayWordsCount>().updateDisplay();
					GameData.GAME_start_time = Time.time;
				}
			}
		}
	}
	
}
