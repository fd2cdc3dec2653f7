/*
 * Runs one stage of a timed word game in Unity. Each scene load fetches a shuffled main word and
 * its sub-words from a server, lays out the letter tiles and word list, and then counts down a
 * timer that carries over between stages. FixedUpdate works through a chain of flags in order:
 * tutorial, level-number panel, tile creation, staggered tile reveal, and finally the clock. A
 * finished level increments the level, adds bonus time and reloads this same scene. Game over
 * shows ads, updates today's and all-time records, posts scores, captures a screenshot and fills
 * the finish panel with found and missed words. State survives reloads through the static GameData
 * and PlayerData.data objects, and a STAGES_level of 0 marks a fresh run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class stagesController : MonoBehaviour {

	// PRIVATE

	private bool adsAvailable;
	private float lastAdRequest;
	private bool wordsLoaded;
	private bool displayFilled;
	private bool lettersInitiated;
	private bool isFillingLetters;
	/// <summary>
	/// Reference time for the staggered reveal in fillLetterPanel; each tile appears 0.05 s after
	/// the previous one.
	/// </summary>
	private float fillLettersStartTime;
	/// <summary>
	/// One entry per tile. Element 0 still being 0 tells fillLetterPanel that no random order has
	/// been drawn yet.
	/// </summary>
	private int[] fillPosDone;
	private bool initialAdPlayed;
	private bool gameStarted;
	private float lastSaveTime;
	private bool tutorialPlayed;
	private bool levelNumberPlayed;
	private bool levelNumberTextChanged;
	private float levelNumberPlayTime;
	private bool levelNumberUpdated;
	private bool levelStarted;
	/// <summary>
	/// Time of the last one-second clock tick; FixedUpdate also compares against it to decide when
	/// to check for a screenshot.
	/// </summary>
	private float lastTimeCheck;
	/// <summary>
	/// Zero means the game-over block in FixedUpdate has not run yet, so scores and ads are handled
	/// only once per scene.
	/// </summary>
	private float finishTime;
	private bool isExiting;
	private bool screenshotTaken;

	/// <summary>
	/// Appended last to the MD5 input that builds each request's hash parameter.
	/// </summary>
	private string secretKey     = "YOUR_SECRET_KEY";
	private string getWordsURL   = "http://wordmania-server.example/wordmania/dataManager.php?action=stages&";
	private string getHiddenWordsURL = "http://wordmania-server.example/wordmania/dataManager.php?action=missing&";
	private string scoresURL = "http://wordmania-server.example/wordmania/scoreController.php?action=update_stages&";

	private string adcol_appId = "YOUR_ADCOLONY_APP_ID";
	private string adcol_zoneString = "YOUR_ADCOLONY_ZONE_ID";

	// PUBLIC

	public GameObject letterPrefabGO;
	public Sprite letterBaseBroken;
	public GameObject letterAreaGO;
	public GameObject[] letterSlotGO;
	public GameObject levelNPanelGO; 
	public Text levelNTXT; 
	public GameObject wordGO;
	public GameObject loadingGO;
	public GameObject wordPrefabGO;
	public GameObject wordListContentGO;
	public GameObject wordListCoverGO;
	public AudioClip shufflingSND;
	public AudioClip levelSuccessSND;
	public AudioClip clock_tick;
	public GameObject clockTickTackGO;
	public GameObject clockAlarmGO;
	public GameObject tutorialGO;
	public GameObject pausePanelGO;
	public GameObject finishPanelGO;
	public GameObject finishWordlistContentGO;
	public Color32 finishWordFoundBGCOL;
	public Color32 finishWordTextFoundCOL;
	public Color32 finishWordSuggestedBGCOL;
	public Color32 finishWordSuggestedTextCOL;
	public videoAdsController videoAds;
	public googleMobileAdsHandler gooAds;
	public RectTransform screenshotTarget;
	public RawImage screenshotTexture;


	/// <summary>
	/// Level 0 makes Start on the reloaded scene treat it as a fresh run; the reload is delayed by
	/// one second.
	/// </summary>
	public void restartGame() {
		PlayerData.data.STAGES_level = 0;
		GameData.GAME_game_finished = false;
		Invoke("doLoadStages", 1f);
	}

	public void exitGame() {
		// Set first so that, during the one-second delay, FixedUpdate skips game-over scoring and
		// ads.
		isExiting = true;
		PlayerData.data.STAGES_level = 0;
		PlayerData.data.valuesChanged = true;
		PlayerData.data.foundWords.Clear();
		Invoke("doLoadMenue", 1f);
	}

	public void pauseGame() {
		GameData.GAME_is_paused = true;
	}

	public void continueGame() {
		GameData.GAME_is_paused = false;
	}

	public void sendEmail() {
		Application.OpenURL("mailto:feedback@wordmania.example?subject=Word Mania Words - Language "+PlayerData.data.PLAYER_language.ToUpper()+"&body=");
	}

	/// <summary>
	/// Hides all tiles, swaps each slot with a random other slot, moves every tile onto its slot,
	/// and then lets FixedUpdate reveal them again.
	/// </summary>
	public void shuffleLetters() {
		
		gameObject.GetComponent<AudioSource>().PlayOneShot(shufflingSND);

		for(int i=0; i<GameData.mainWord.Length; i++) {
			GameData.lettersGOList[i].SetActive(false);
		}
		for(int i=0; i<GameData.mainWord.Length; i++) {
			GameObject tmpGO = GameData.lettersGOList[i];
			int randomIndex = 0;
			// The drawn index is never 0 and never i, so slot i always swaps with some slot from 1
			// upward.
			while(randomIndex==0 || randomIndex==i) {
				randomIndex = Random.Range(0, GameData.mainWord.Length);
			}
			GameData.lettersGOList[i] = GameData.lettersGOList[randomIndex];
			// Only the tile arriving in slot i gets its letterID here; fillLetterPanel reassigns
			// letterID for every slot as it reveals them.
			GameData.lettersGOList[i].GetComponent<letterController>().letterID = i;
			GameData.lettersGOList[randomIndex] = tmpGO;
		}
		for(int i=0; i<GameData.mainWord.Length; i++) {
			GameData.lettersGOList[i].transform.position = letterSlotGO[i].transform.position;
		}
			
		// Clearing displayFilled reopens the letter block in FixedUpdate. Because isFillingLetters
		// is already true, that block goes straight to fillLetterPanel with the fresh zeroed
		// fillPosDone and the new start time.
		displayFilled = false;
		fillLettersStartTime = Time.time;
		fillPosDone = new int[GameData.mainWord.Length];
	}

	/// <summary>
	/// Shows again every tile used fewer than twice, giving once-used tiles the broken base sprite;
	/// tiles used twice or more stay hidden. Every letterGOList entry goes back to -1.
	/// </summary>
	public void doLetterReset() {
		for(int i=0; i<GameData.mainWord.Length; i++) {
			if(GameData.lettersGOList[i].GetComponent<letterController>().usedAmount < 2) { 
				GameData.lettersGOList[i].SetActive(true);
				if(GameData.lettersGOList[i].GetComponent<letterController>().usedAmount == 1)
					GameData.lettersGOList[i].GetComponentInChildren<Transform>().Find("base").GetComponent<Image>().sprite = letterBaseBroken;
			}
			GameData.letterGOList[i] = -1;
		}
	}

	/// <summary>
	/// Coroutine started from Start. It shows the loading cover, requests 16-letter words with a
	/// count between 100 and 400, and parses a "|||"-separated reply. Its first segment is shuffled
	/// into GameData.mainWord and the remaining segments become the stage's word list.
	/// </summary>
	IEnumerator getRandomWordsFromDB() {
		
		string lang;
		if(PlayerData.data.PLAYER_language != string.Empty) {
			lang = PlayerData.data.PLAYER_language.ToLower();
		} else {
			lang = "en";
		}

		int wordLength = 16;
		int countMin = 100;
		int countMax = 400;

		loadingGO.SetActive(true);
		wordListCoverGO.SetActive(true);
		string hash = MD5.Md5Sum(lang + wordLength + countMin + countMax + secretKey);
		string post_url = getWordsURL + "lang=" + lang + "&length=" + wordLength + "&countmin=" + countMin + "&countmax=" + countMax + "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		hs_post.threadPriority = ThreadPriority.Low;
		yield return hs_post;

		string erg = WWW.UnEscapeURL(hs_post.text);

		if(erg.Contains("|||"))
		{
			GameData.mainWord = RandomStringTool.RandomizeString(erg.Substring(0, erg.IndexOf("|||")));

			string dataString = erg.Substring(erg.IndexOf("|||") + 3, erg.Length - erg.IndexOf("|||") - 3);
			string[] splitString = dataString.Split(new string[] {"|||"}, System.StringSplitOptions.None);

			if(PlayerData.data.foundWords == null) {
				PlayerData.data.foundWords = new System.Collections.Generic.List<string>();
			}
			// Both arrays are sized one below the segment count, and wordsArr is then replaced by
			// the full split array. For example, the data part "cat|||act|||" splits into
			// ["cat","act",""], giving GAME_wordCount 2.
			GameData.wordsArr = new string[splitString.Length-1];
			GameData.foundWords = new string[splitString.Length-1];
			GameData.GAME_wordCount = splitString.Length-1;
			GameData.wordsArr = splitString;
			splitString = null;
			wordsLoaded = true;
		}
		else
		{
			Debug.Log ("no data from DB");
		}

		// If the reply has no separator, wordsLoaded stays false and the loading cover stays up;
		// FixedUpdate then never fills the letters or runs the clock.
		if(wordsLoaded) {
			loadingGO.SetActive(false);
			configureWordArrays();
		}
	}

	/// <summary>
	/// Called from transferWordsToFinishPanel with the letters still in play. It drops the reply's
	/// first segment, then lists each returned word not already in PlayerData.data.foundWords as a
	/// suggested row in the finish panel.
	/// </summary>
	IEnumerator getHiddenWordsFromDB(string letters) {
		
		string lang;
		if(PlayerData.data.PLAYER_language != string.Empty) {
			lang = PlayerData.data.PLAYER_language.ToLower();
		} else {
			lang = "en";
		}

		letters = letters.ToLower();
		string hash = MD5.Md5Sum(lang + letters + secretKey);
		string post_url = getHiddenWordsURL + "lang=" + lang + "&word=" + letters + "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		hs_post.threadPriority = ThreadPriority.Low;
		yield return hs_post;

		string erg = WWW.UnEscapeURL(hs_post.text);
		// Without a separator this stays 150 null entries, and the loop below stops at the first
		// one, so nothing is added.
		string[] wordsArr = new string[150];
		if(erg.Contains("|||"))
		{
			string dataString = erg.Substring(erg.IndexOf("|||") + 3, erg.Length - erg.IndexOf("|||") - 3);
			string[] splitString = dataString.Split(new string[] {"|||"}, System.StringSplitOptions.None);
			wordsArr = new string[splitString.Length-1];
			wordsArr = splitString;
			splitString = null;
		}
		else
		{
			Debug.Log ("no data from DB");
		}

		for(int i=0; i<wordsArr.Length; i++) {
			if(wordsArr[i] != null && wordsArr[i] != string.Empty) {

				// Words longer than FINISH_MAX_TRANSFER_WORDS + 1 characters are skipped, but the
				// scan goes on.
				if(wordsArr[i].Length > Defines.FINISH_MAX_TRANSFER_WORDS+1) {
					continue;
				} else {

					// check if word is already found
					bool alreadyFound = false;
					for(int j=0; j<PlayerData.data.foundWords.Count; j++) {
						if(PlayerData.data.foundWords[j] == wordsArr[i]) {
							alreadyFound = true;
							break;
						}
					}

					if(!alreadyFound) {
						GameObject tmpGO = Instantiate (wordPrefabGO, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
						tmpGO.transform.SetParent (finishWordlistContentGO.transform, true);
						tmpGO.transform.localScale = new Vector3(1, 1, 1);
						tmpGO.GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = wordsArr[i];
						tmpGO.GetComponent<Image>().color = finishWordSuggestedBGCOL;
						tmpGO.GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().color = finishWordSuggestedTextCOL;
					}

				}
			} else {
				// The scan ends at the first null or empty entry, such as the trailing empty
				// segment left by the split.
				break;
			}
		}
	}

	/// <summary>
	/// Sends today's and all-time level and score together with the device identifier; the reply is
	/// not read.
	/// </summary>
	IEnumerator updateDBScores(int today_level, int today_score, int all_level, int all_score) {	
		string hash = MD5.Md5Sum(today_level.ToString() + today_score.ToString() + all_level.ToString() + all_score.ToString() + SystemInfo.deviceUniqueIdentifier + secretKey);
		string post_url = scoresURL + "level_today=" + today_level + "&score_today=" + today_score + "&level_alltime=" + all_level + "&score_alltime=" + all_score + "&device=" + SystemInfo.deviceUniqueIdentifier + "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		hs_post.threadPriority = ThreadPriority.Low;
		yield return hs_post;
	}

	/// <summary>
	/// Renders the main camera into a temporary RenderTexture after the frame ends and reads the
	/// whole screen. It then crops to screenshotTarget's on-screen rectangle and shows the result
	/// in screenshotTexture.
	/// </summary>
	IEnumerator takeScreenshot() {
		
		int width = Screen.width;
		int height = Screen.height;
		RenderTexture renderTexture = new RenderTexture(width, height, 24);
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		yield return new WaitForEndOfFrame();
		Camera.main.targetTexture = renderTexture;
		RenderTexture.active = renderTexture;
		Camera.main.Render ();
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		DestroyImmediate(renderTexture);

		Vector3[] targetCorners = new Vector3[4];
		screenshotTarget.GetWorldCorners(targetCorners);

		// GetWorldCorners orders the corners bottom-left, top-left, top-right, bottom-right.
		// Corners 0, 1 and 3 are enough to give the left edge, the height and the width.
		Vector3 targetScreenPos0 = Camera.main.WorldToScreenPoint(new Vector3(targetCorners[0].x, targetCorners[0].y, 0f));
		Vector3 targetScreenPos1 = Camera.main.WorldToScreenPoint(new Vector3(targetCorners[1].x, targetCorners[1].y, 0f));
		Vector3 targetScreenPos3 = Camera.main.WorldToScreenPoint(new Vector3(targetCorners[3].x, targetCorners[3].y, 0f));

		width = (int)(targetScreenPos3.x-targetScreenPos0.x);
		height = (int)(targetScreenPos1.y-targetScreenPos0.y);

		// The x origin comes from the top-left corner and the y origin from the bottom-left
		// corner.
		Color[] pix = tex.GetPixels((int)targetScreenPos1.x, (int)targetScreenPos0.y, width, height);
		Destroy(tex);
		Texture2D destTex = new Texture2D(width, height);
		destTex.SetPixels(pix);
		destTex.Apply();

		screenshotTexture.texture = destTex;

		// Set only when the capture finishes. FixedUpdate checks this flag before starting another
		// capture.
		screenshotTaken = true;
	}

	void doLoadStages() {
		Application.LoadLevel("stages");
	}

	void doLoadMenue() {
		Application.LoadLevel("menue");
	}

	/// <summary>
	/// Moves revealed rows (text not starting with "_") into the finish list with the found
	/// colours. It then joins the current word text with the values of all visible tiles and
	/// requests the words that were missed.
	/// </summary>
	void transferWordsToFinishPanel() {

		// transfer found words
		for(int i=0; i<GameData.wordListWordsGO.Length; i++) {
			if(GameData.wordListWordsGO[i] != null && GameData.wordListWordsGO[i].activeSelf &&
			   GameData.wordListWordsGO[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text.Substring(0, 1) != "_") {
				GameData.wordListWordsGO[i].transform.SetParent(finishWordlistContentGO.transform, true);
				GameData.wordListWordsGO[i].GetComponent<Image>().color = finishWordFoundBGCOL;
				GameData.wordListWordsGO[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().color = finishWordTextFoundCOL;
			}
		}

		// merge word and letter panel
		string finishWord = wordGO.GetComponent<wordController>().wordText.text;
		// Walks a fixed 16 tile slots, the same length sent as wordLength in the word request.
		for(int i=0; i<16; i++) {
			if(GameData.lettersGOList[i].activeSelf) {
				finishWord += GameData.lettersGOList[i].GetComponent<letterController>().letterValue;
			}
		}

		StartCoroutine(getHiddenWordsFromDB(finishWord));
	}

	/// <summary>
	/// Drops the list's references to the tiles without destroying the GameObjects.
	/// </summary>
	void deleteLetterGOs() {
		for(int i=0; i<16; i++) {
			if(GameData.lettersGOList[i] != null) {
				GameData.lettersGOList[i] = null;
			}
		}
	}

	/// <summary>
	/// Called with the level just reached. Finishing level 1 passes 2 and adds 40 s; reaching 3
	/// adds 30 s, reaching 4 adds 20 s, and any later level adds 10 s.
	/// </summary>
	void addGameTime(int lvl) {
		if(lvl == 2) {
			PlayerData.data.STAGES_timer = PlayerData.data.STAGES_timer + 40f;
		} else if(lvl == 3) {
			PlayerData.data.STAGES_timer = PlayerData.data.STAGES_timer + 30f;
		} else if(lvl == 4) {
			PlayerData.data.STAGES_timer = PlayerData.data.STAGES_timer + 20f;
		} else {
			PlayerData.data.STAGES_timer = PlayerData.data.STAGES_timer + 10f;
		}
	}

	/// <summary>
	/// Builds the visible word list in a 999-slot array. Rows for words already found earlier in
	/// this run are instantiated first, so they come first under wordListContentGO, but they are
	/// stored after index GAME_wordCount - 1.
	/// </summary>
	void configureWordArrays() {

		if(GameData.wordListWordsGO != null) {
			System.Array.Clear (GameData.wordListWordsGO, 0, GameData.wordListWordsGO.Length);
		}
		// The stage's main words use slots 0 to GAME_wordCount - 1, so global rows can start right
		// after them without a collision.
		GameData.wordListWordsGO = new GameObject[999];

		// show global found words first
		for(int i=0; i<PlayerData.data.foundWords.Count; i++)
		{
			GameData.wordListWordsGO[GameData.GAME_wordCount + i] = Instantiate (wordPrefabGO, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			GameData.wordListWordsGO[GameData.GAME_wordCount + i].transform.SetParent (wordListContentGO.transform);
			GameData.wordListWordsGO[GameData.GAME_wordCount + i].transform.localScale = new Vector3(1, 1, 1);
			GameData.wordListWordsGO[GameData.GAME_wordCount + i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = PlayerData.data.foundWords[i];
			GameData.wordListWordsGO[GameData.GAME_wordCount + i].SetActive(true);
		}

		// show main words behind (main word i keeps row i, which wordListController.updateWord reveals; global rows follow them in the array)
		for(int i=0; i<GameData.GAME_wordCount; i++) {
			// An unfound word is shown as one underscore per letter; for example, "cat" becomes
			// "___".
			if(GameData.foundWords[i] == null) {
				GameData.foundWords[i] = string.Empty;
				for(int j=0; j<GameData.wordsArr[i].Length; j++) {
					GameData.foundWords[i] += "_";
				}
			}
			GameData.wordListWordsGO[i] = Instantiate (wordPrefabGO, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			GameData.wordListWordsGO[i].transform.SetParent (wordListContentGO.transform);
			GameData.wordListWordsGO[i].transform.localScale = new Vector3(1, 1, 1);
			GameData.wordListWordsGO[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.foundWords[i];
			// With blanks disabled, a row whose text is empty or still starts with "_" stays
			// hidden until it is revealed.
			if(GameData.GAME_blanksEnabled == false && (GameData.foundWords[i] == string.Empty || 
			   GameData.foundWords[i].Substring(0, 1) == "_")) {
				GameData.wordListWordsGO[i].SetActive(false);
			}
		}
		wordListCoverGO.SetActive(false);
	}

	/// <summary>
	/// Creates one hidden, upper-cased tile per main-word character at the matching slot and links
	/// each tile to the word controller. Every letterGOList entry starts at -1.
	/// </summary>
	void initiateLetters() {
		GameData.lettersGOList = new System.Collections.Generic.List<GameObject>();
		GameData.letterGOList = new int[GameData.mainWord.Length];
		for(int i=0; i<GameData.mainWord.Length; i++) {
			GameData.letterGOList[i] = -1;
			GameData.lettersGOList.Add(Instantiate (letterPrefabGO, letterSlotGO[i].transform.position, Quaternion.identity) as GameObject);
			GameData.lettersGOList[i].transform.SetParent (letterAreaGO.transform, true);
			GameData.lettersGOList[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			GameData.lettersGOList[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.mainWord[i].ToString().ToUpper();
			GameData.lettersGOList[i].GetComponent<letterController>().letterValue = GameData.mainWord[i].ToString().ToUpper();
			GameData.lettersGOList[i].GetComponent<letterController>().word = wordGO.GetComponent<wordController>();
			GameData.lettersGOList[i].SetActive (false);
		}
		lettersInitiated = true;
	}

	/// <summary>
	/// Called on each FixedUpdate pass until every tile is visible.
	/// </summary>
	void fillLetterPanel() {

		// Draws a random order of all tile indices by redrawing any value already taken. If the
		// first draw is 0, the order is drawn again on the next call.
		if(fillPosDone[0] == 0) {
			fillPosDone[0] = Random.Range(0, GameData.mainWord.Length);
			for(int i=1; i<GameData.mainWord.Length; i++) {
				
				int rand = -1;
				bool exists = true;
				while(rand == -1 || exists) {
					exists = false;
					rand = Random.Range(0, GameData.mainWord.Length);
					for(int j=0; j<i; j++) {
						if(fillPosDone[j] == rand) {
							exists = true;
						}
					}
				}
				fillPosDone[i] = rand;
			}
		}

		for(int i=0; i<GameData.mainWord.Length; i++) {
			// Tile i appears once i × 0.05 s have passed since fillLettersStartTime, so tile 3
			// shows after 0.15 s. The loop stops at the first tile that is not due yet.
			if(fillLettersStartTime+i*0.05f < Time.time) {
				GameData.lettersGOList[i].SetActive(true);
				GameData.lettersGOList[i].GetComponent<letterController>().letterID = i;
			} else {
				break;
			}
			if(i == GameData.mainWord.Length-1) {
				displayFilled = true;
			}
		}
	}

	string getScreenshotName() {
		return Application.persistentDataPath + "/" + Application.loadedLevelName + "_Screenshot.png";
	}

	/// <summary>
	/// A STAGES_level of 0 starts a fresh run. It resets the game data and the found words, sets
	/// level 1 and the full timer, and counts the run in PlayerPrefs. Any higher level means this
	/// scene was reloaded after a finished stage, so only the per-scene flags are reset.
	/// </summary>
	void Start () {

		if(PlayerData.data.STAGES_level == 0) {
			GameData.resetValues();
			PlayerData.data.foundWords.Clear();
			PlayerData.data.STAGES_level++;
			PlayerData.data.STAGES_timer = Defines.STAGES_GAME_LENGTH;
			GameData.GAME_game_finished = false;
			lastAdRequest = Time.time;
			PlayerPrefs.SetInt("stagesStarted", PlayerPrefs.GetInt("stagesStarted")+1);
		}

		if(PlayerData.data.STAGES_level > 1) {
			gameObject.GetComponent<AudioSource>().PlayOneShot(levelSuccessSND);
		}

		lastSaveTime = Time.time;

		gameStarted = false;
		GameData.GAME_save_needed = false;
		displayFilled = false;
		isFillingLetters = false;
		wordsLoaded = false;
		StartCoroutine(getRandomWordsFromDB());
		finishTime = 0f;
		levelNumberPlayTime = 0f;
		adsAvailable = false; 
		lastAdRequest = Time.time;

		// The first-ad flag is kept in PlayerPrefs as "yes" so it holds across app sessions.
		if(PlayerPrefs.GetString("initialAdPlayed") == "yes") {
			initialAdPlayed = true;
		} else { 
			initialAdPlayed = false;
		}

		if(!PlayerData.data.PLAYER_adFree) {
			AdColony.Configure( "version:1.0,store:google", adcol_appId, new string[] { adcol_zoneString } );
		}
	}

	/// <summary>
	/// Each flag block below depends on the ones before it, so their order in this method matters.
	/// </summary>
	void FixedUpdate () {

		if(!gameStarted)
		{
			// A missing or hidden tutorial starts the level once and begins the clock reference.
			if(tutorialGO == null || tutorialGO.activeSelf == false) {
				if(!tutorialPlayed)
				{
					tutorialPlayed = true; 

					// start level
					GameData.STAGES_level_finished = false;
					gameStarted = true;
					lastTimeCheck = Time.time;
				}
			}
		}

		if(tutorialPlayed && !levelNumberPlayed) {
			levelNPanelGO.SetActive(true);
			levelNumberPlayed = true;
			levelNumberPlayTime = Time.time;
		}

		// After 0.05 s, the "#" placeholder in the panel text is replaced with the level number.
		if(levelNumberPlayed == true && levelNumberTextChanged == false && levelNumberPlayTime+0.05f < Time.time) {
			levelNTXT.text = levelNTXT.text.Replace("#", PlayerData.data.STAGES_level.ToString());
			levelNumberTextChanged = true;
		}

		// Waits for the level-number animation to end. The first pass creates the tiles, the next
		// pass plays the shuffle sound and resets the reveal, and later passes reveal the tiles
		// and record the start times.
		if(levelNumberPlayed == true && levelNPanelGO.GetComponent<Animation>().isPlaying == false && displayFilled == false) {

			// initiate letters
		    if(lettersInitiated == false) {
				initiateLetters();

				fillLettersStartTime = Time.time;
				displayFilled = false;

				lettersInitiated = true;
			}


			if(wordsLoaded == true && lettersInitiated == true && displayFilled == false) {
				
				if(isFillingLetters == false) {
					gameObject.GetComponent<AudioSource>().PlayOneShot(shufflingSND);
					fillLettersStartTime = Time.time;
					isFillingLetters = true;
					fillPosDone = new int[GameData.mainWord.Length];
				} else {
					fillLetterPanel ();
					if (displayFilled) {
						GameData.GAME_start_time = Time.time;
						GameData.GAME_level_start_time = Time.time;
						levelStarted = true;
					}
				}
			}
		}

		// The clock loses one unit each time more than a second has passed, but only while the
		// game runs, the words are loaded and the pause panel is hidden.
		if(GameData.GAME_game_finished == false && gameStarted == true && wordsLoaded == true && pausePanelGO.activeSelf == false) {
			if(lastTimeCheck+ 1 < Time.time)
			{
				lastTimeCheck = Time.time;
				PlayerData.data.STAGES_timer--;

				// For a whole-number timer, the tick sounds at 5 down to 1, and the tick-tack
				// object appears once the timer reaches 20 or less.
				if(PlayerData.data.STAGES_timer < 6f && PlayerData.data.STAGES_timer > 0f) {
					gameObject.GetComponent<AudioSource>().PlayOneShot(clock_tick);
				}

				if(PlayerData.data.STAGES_timer < 21f && PlayerData.data.STAGES_timer >= 0f && clockTickTackGO.activeSelf == false) {
					clockTickTackGO.SetActive(true);
				}

				if(PlayerData.data.STAGES_timer == 0f || PlayerData.data.STAGES_timer < 0f)
				{
					PlayerData.data.STAGES_timer = 0f;
					clockAlarmGO.SetActive(true);
					GameData.GAME_game_finished = true;
				}
			}
		}

		// The finished flag is set outside this class. The level is incremented before
		// addGameTime, and reloading "stages" runs Start again with the level above 0, so the run
		// continues.
		if(GameData.STAGES_level_finished == true) {
			finishTime = Time.time;
			PlayerData.data.STAGES_level++;
			addGameTime(PlayerData.data.STAGES_level);
			GameData.STAGES_level_finished = false;
			Application.LoadLevel("stages");
		}

		if(GameData.GAME_game_finished == true && finishTime == 0f && isExiting == false) {
			finishTime = Time.time;

			if(!PlayerData.data.PLAYER_adFree) {
				if(PlayerData.data.STAGES_level > 1) {
					// From level 2 on, a video ad plays if one is available and either none has
					// ever played or more than 600 s of Time.time have passed since the last one.
					// Otherwise a loaded interstitial is shown.
					if(AdColony.IsVideoAvailable(adcol_zoneString) &&
					   ((initialAdPlayed == false) || 
					    (initialAdPlayed == true && PlayerData.data.lastVideoAdPlayed+600f < Time.time))) {

						if(initialAdPlayed == false) {
							PlayerPrefs.SetString("initialAdPlayed", "yes");
							initialAdPlayed = true;
						}

						PlayerData.data.lastVideoAdPlayed = Time.time;
						PlayerData.data.saveNow = true;				
						AdColony.ShowVideoAd(adcol_zoneString);
						GameData.GAME_last_input = Time.time;
					} else if(gooAds.isInterstitialAvailable()) {
						gooAds.ShowInterstitial();
						PlayerData.data.lastInterAdPlayed = Time.time;
						PlayerData.data.valuesChanged = true;
					}
				}
			}

			// Whole days since DateTime's zero point in local time. A change of day resets today's
			// record before the comparison below.
			int today = (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay);
			if(PlayerData.data.STAGES_TODAY_day != today) {
				PlayerData.data.STAGES_TODAY_lvl = 0;
				PlayerData.data.STAGES_TODAY_score = 0;
				PlayerData.data.STAGES_TODAY_day = today;
				PlayerData.data.valuesChanged = true;
			}

			// A higher level replaces the record together with its score; at an equal level, only
			// a higher score replaces it. Today's record below follows the same rule.
			if(PlayerData.data.STAGES_level > PlayerData.data.STAGES_ALLTIME_lvl) {
				PlayerData.data.STAGES_ALLTIME_lvl = PlayerData.data.STAGES_level;
				PlayerData.data.STAGES_ALLTIME_score = GameData.GAME_SCORE;
				PlayerData.data.valuesChanged = true;
			} else if(PlayerData.data.STAGES_level == PlayerData.data.STAGES_ALLTIME_lvl && GameData.GAME_SCORE > PlayerData.data.STAGES_ALLTIME_score) {
				PlayerData.data.STAGES_ALLTIME_score = GameData.GAME_SCORE;
				PlayerData.data.valuesChanged = true;
			}

			if(PlayerData.data.STAGES_level > PlayerData.data.STAGES_TODAY_lvl) {
				PlayerData.data.STAGES_TODAY_lvl = PlayerData.data.STAGES_level;
				PlayerData.data.STAGES_TODAY_score = GameData.GAME_SCORE;
				PlayerData.data.valuesChanged = true;
			} else if(PlayerData.data.STAGES_level == PlayerData.data.STAGES_TODAY_lvl && GameData.GAME_SCORE > PlayerData.data.STAGES_TODAY_score) {
				PlayerData.data.STAGES_TODAY_score = GameData.GAME_SCORE;
				PlayerData.data.valuesChanged = true;
			}
			StartCoroutine(updateDBScores(PlayerData.data.STAGES_TODAY_lvl, PlayerData.data.STAGES_TODAY_score, 
			                              PlayerData.data.STAGES_ALLTIME_lvl, PlayerData.data.STAGES_ALLTIME_score));
		}

		if(lastTimeCheck + 0.25 < Time.time) {
			// The && binds before the ||, so a capture starts when under 4 s remain with an empty
			// word, or when under 2 s remain.
			if(PlayerData.data.STAGES_timer < 4f && wordGO.GetComponent<wordController>().wordText.text == string.Empty || PlayerData.data.STAGES_timer < 2f) {
				if(screenshotTaken == false) {
					StartCoroutine("takeScreenshot");
				}
			}
		}

		// The finish panel opens one second after game over; it replaces the letter area and
		// gathers the found and missed words.
		if(GameData.GAME_game_finished == true && finishTime + 1f < Time.time && finishPanelGO.activeSelf == false) {
			finishPanelGO.SetActive(true);
			letterAreaGO.SetActive(false);
			transferWordsToFinishPanel ();
		}

		if(!PlayerData.data.PLAYER_adFree) {
			// Checks every 10 s, requesting an interstitial when none is loaded. adsAvailable
			// stays true only when both the interstitial and the AdColony video are ready, and
			// after that no further checks run.
			if(adsAvailable == false && lastAdRequest + 10f < Time.time) {
				adsAvailable = true;
				lastAdRequest = Time.time;
				
				if(!gooAds.isInterstitialAvailable()) {
					gooAds.RequestInterstitial("YOUR_ADMOB_INTERSTITIAL_ID");
					adsAvailable = false;
				}

				if(!AdColony.IsVideoAvailable(adcol_zoneString)) {
					adsAvailable = false;
				}
			}
		}
	}
}
