/*
 * Runs one timed word-game round as a Unity component. Start resets the shared GameData and begins
 * downloading a main word and its word list, and FixedUpdate then drives everything else step by
 * step. Once the tutorial is gone and the words have arrived, letters are created and revealed one
 * by one. A countdown then drops by one about once per second. At zero the round ends, an ad may
 * be shown, best scores are saved and posted, and the finish panel lists the words. State is
 * shared through the static GameData and PlayerData.data objects, and ad readiness is polled every
 * ten seconds alongside.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class timedController : MonoBehaviour {
		
		public GameObject letterPrefabGO, letterAreaGO;
		public GameObject[] letterSlotGO;
		public GameObject wordGO, loadingGO;
		public GameObject wordPrefabGO, wordListContentGO;	// for GameData.wordListWordsGO list
		public GameObject wordListCoverGO;	//prevents dragging of letters while loading data
		public AudioClip shufflingSND, clock_tick;
		public GameObject clockTickTackGO, clockAlarmGO;
		public GameObject tutorialGO, pausePanelGO;
		public GameObject finishPanelGO, finishWordlistContentGO;
		public Color32 finishWordBGCOL, finishWordFoundBGCOL, finishWordTextFoundCOL;
		/// <summary>
		/// Appended last to each hashed string before MD5, both for the word download and for the
		/// score upload.
		/// </summary>
		private string secretKey = "YOUR_SECRET_KEY";
		/// <summary>
		/// Query base for word data; the download appends lang, word, length, count and hash
		/// parameters.
		/// </summary>
		private string getWordsURL = "http://wordgame.example/wordmania/dataManager.php?";
		private string scoresURL = "http://wordgame.example/wordmania/scoreController.php?action=update_timed&";
		public googleMobileAdsHandler gooAds;
		/// <summary>
		/// adsAvailable turns true only when both an interstitial and a video are ready. adPlayed
		/// is set once the end-of-round ad step has run, whether or not an ad was shown, and it
		/// gates the finish panel.
		/// </summary>
		private bool adsAvailable, adPlayed, wordsLoaded, displayFilled, isFillingLetters, initialAdPlayed, gameStarted;
		/// <summary>
		/// finishTime stays 0 until the round ends, so the end-of-round block in FixedUpdate runs
		/// once. lastTimeCheck holds the time of the last countdown step.
		/// </summary>
		private float lastAdRequest, fillLettersStartTime, lastSaveTime, lastTimeCheck, finishTime;
		/// <summary>
		/// Random order built by fillLetters; a 0 in element 0 marks it as not built yet.
		/// </summary>
		private int[] fillPosDone;
		private string adcol_appId = "YOUR_ADCOLONY_APP_ID";
		private string adcol_zoneString = "YOUR_ADCOLONY_ZONE_ID";
		public RectTransform screenshotTarget;
		public RawImage screenshotTexture;
		/// <summary>
		/// Set after the first capture so FixedUpdate starts takeScreenshot only once.
		/// </summary>
		private bool screenshotTaken;

		/// <summary>
		/// Reloads the timed scene one second later by invoking doLoadTimed.
		/// </summary>
		public void restartGame() {

			Invoke("doLoadTimed",1f);

		}
		/// <summary>
		/// Loads the menu scene one second later by invoking doLoadMenue.
		/// </summary>
		public void exitGame() {
			
			Invoke("doLoadMenue",1f);
		
		}
		/// <summary>
		/// Sets the shared pause flag only; the countdown in FixedUpdate stops when the pause panel
		/// is visible, not on this flag.
		/// </summary>
		public void pauseGame() {

			GameData.GAME_is_paused = true;

		}
		public void continueGame() {

			GameData.GAME_is_paused = false;

		}
		public void sendEmail() {
			// Opens a mail draft whose subject carries the player's language code in upper case,
			// with an empty body.
			Application.OpenURL("mailto:support@wordgame.example?subject="+"Word Mania Words - Language "+PlayerData.data.PLAYER_language.ToUpper()+"&body=");
		}

		/// <summary>
		/// Swaps each letter with a random other position, hides all letters and moves each one
		/// onto the slot of its new index. Resetting displayFilled makes FixedUpdate call
		/// fillLetters again, which reveals the letters one by one. isFillingLetters is still true
		/// from the first fill, so initiateLetters does not run again.
		/// </summary>
		public void shuffleLetters() {

                GetComponent<AudioSource>().PlayOneShot(shufflingSND);

				for(int a = 0; a < GameData.mainWord.Length; a++) {
					GameData.lettersGOList[a].SetActive(false);
				}

				for(int i = 0; i < GameData.mainWord.Length; i++) {

					GameObject temp = GameData.lettersGOList[i];
					int randomIndex = 0;
					// Picks a partner that is neither position 0 nor the current position. The
					// object landing at i gets letterID i, while the one moved to randomIndex
					// keeps its old ID until fillLetters reassigns IDs by index.
					while(randomIndex == 0 || randomIndex == i) {
						randomIndex = Random.Range(0, GameData.mainWord.Length);
					}
					GameData.lettersGOList[i] = GameData.lettersGOList[randomIndex];
					GameData.lettersGOList[i].GetComponent<letterController>().letterID = i;
					GameData.lettersGOList[randomIndex] = temp;
				}

				for(int i = 0; i < GameData.mainWord.Length; i++) {

					GameData.lettersGOList[i].transform.position = letterSlotGO[i].transform.position;

				}

				//shuffled in chars with delay
				displayFilled = false;
				fillLettersStartTime = Time.time;
				// A fresh all-zero array makes fillLetters rebuild its random order.
				fillPosDone = new int[GameData.mainWord.Length];

		}

		/// <summary>
		/// Reactivates every letter and sets each letterGOList entry to -1; initiateLetters starts
		/// them at 0.
		/// </summary>
		public void doLetterReset() {

		if(GameData.lettersGOList!=null) {

				for(int a = 0; a < GameData.mainWord.Length; a++) {

					if(GameData.lettersGOList[a] != null) {
						GameData.lettersGOList[a].SetActive(true);
					}
					GameData.letterGOList[a] = -1;
				}
			}
		
		}

		/// <summary>
		/// Downloads the main word and its word list, parses them into GameData and, on success,
		/// builds the word list UI. If the reply has no separator, the loading indicator and the
		/// cover stay visible and wordsLoaded stays false. In that case FixedUpdate never reveals
		/// letters or runs the countdown.
		/// </summary>
		IEnumerator getRandomWordsFromDB() {

		// LANGUAGE SELECTION

		int wordLength = 16;

		string lang = string.Empty;

		// An empty language setting falls back to English.
		if(PlayerData.data.PLAYER_language != string.Empty) {
			lang = PlayerData.data.PLAYER_language.ToLower();
		} else {
			lang = "en";
		}
		wordLength = 16;

		int countMax=400;

		loadingGO.SetActive(true);
		wordListCoverGO.SetActive(true);
		// The hash covers the same values sent in the query, in the same order, followed by the
		// key.
		string hash = MD5.Md5Sum(lang + PlayerData.data.GAME_word + wordLength + countMax + secretKey);
		string post_url = getWordsURL + "lang="+lang+"&word="+PlayerData.data.GAME_word+"&length="+wordLength+"&count="+countMax+"&hash="+hash;

		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
        hs_post.threadPriority = ThreadPriority.Low;
		yield return hs_post; // Wait until the download is done

		string erg = WWW.UnEscapeURL(hs_post.text);

		// A reply "abc|||ab|||ca|||" makes mainWord a shuffle of "abc" and dataString
		// "ab|||ca|||". That splits into "ab", "ca" and an empty last piece, so GAME_wordCount is
		// 2 and the per-word arrays hold 2 entries.
		if(erg.Contains("|||")) {

			GameData.mainWord = RandomStringTool.RandomizeString(erg.Substring(0,erg.IndexOf("|||")));		

			string dataString = erg.Substring(erg.IndexOf("|||")+3,erg.Length-erg.IndexOf("|||")-3);
			string[] splitString = dataString.Split(new string[] { "|||" }, System.StringSplitOptions.None);

			GameData.wordsArr = new string[splitString.Length-1];
			GameData.foundWords = new string[splitString.Length-1];
			GameData.wordListWordsGO = new GameObject[splitString.Length-1];		// found words for list
			GameData.GAME_wordCount = splitString.Length-1;
			// wordsArr is replaced by the split array itself, so it keeps the trailing piece and
			// is one longer than GAME_wordCount; the loops use GAME_wordCount.
			GameData.wordsArr = splitString;
			
			splitString = null;

			wordsLoaded = true;

			// Runs after the arrays exist and before configureWordArrays, so restored found words
			// are kept rather than replaced with underscores.
			loadFoundWords();
			
		} else {
			Debug.Log("no data from DB");
		}

		if(wordsLoaded) {
			loadingGO.SetActive(false);
			configureWordArrays();
		}

		}

		/// <summary>
		/// Posts today's and all-time best timed scores with the device identifier and a hash of
		/// them; the reply is not read.
		/// </summary>
		IEnumerator updateDBScores(int score_today, int score_alltime) {

				string hash = MD5.Md5Sum(score_today.ToString() + score_alltime.ToString() + SystemInfo.deviceUniqueIdentifier + secretKey);
				string post_url = scoresURL + "&score_today=" + score_today + "&score_alltime=" + score_alltime + "&device=" + SystemInfo.deviceUniqueIdentifier + "&hash=" + hash;

				// Post the URL to the site and create a download object to get the result.
				WWW hs_post = new WWW(post_url);
        		hs_post.threadPriority = ThreadPriority.Low;
				yield return hs_post; // Wait until the download is done

			}
			
		/// <summary>
		/// Waits for the end of the frame, renders the main camera into an offscreen texture and
		/// reads the whole screen. It then cuts out the area covered by screenshotTarget and shows
		/// it in screenshotTexture.
		/// </summary>
		IEnumerator takeScreenshot() {
			
			int width = Screen.width;
			int height = Screen.height;
			RenderTexture renderTexture = new RenderTexture(width, height, 24);
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			
			yield return new WaitForEndOfFrame();
			
			Camera.main.targetTexture = renderTexture;
			RenderTexture.active = renderTexture;
	        Camera.main.Render();

	        tex.ReadPixels(new Rect(0f,0f,width,height),0,0);
			tex.Apply();

	        // Resetting the camera target and the active render texture to null makes later frames
	        // draw to the screen again.
	        Camera.main.targetTexture = null;
	        RenderTexture.active = null;

			DestroyImmediate(renderTexture);

			Vector3[] targetCorners = new Vector3[4];
			// World corners come bottom-left, top-left, top-right, bottom-right, so corner 3 minus
			// corner 0 gives the width and corner 1 minus corner 0 the height. For screen corners
			// (100,200), (100,500), (400,500) and (400,200), the crop is 300 by 300 starting at
			// (100,200).
			screenshotTarget.GetWorldCorners(targetCorners);

			Vector3 targetScreenPos0 = Camera.main.WorldToScreenPoint(new Vector3(targetCorners[0].x,targetCorners[0].y,0f));
			Vector3 targetScreenPos1 = Camera.main.WorldToScreenPoint(new Vector3(targetCorners[1].x,targetCorners[1].y,0f));
			Vector3 targetScreenPos3 = Camera.main.WorldToScreenPoint(new Vector3(targetCorners[3].x,targetCorners[3].y,0f));
			width = (int)(targetScreenPos3.x-targetScreenPos0.x);
			height = (int)(targetScreenPos1.y-targetScreenPos0.y);

			Color[] pix = tex.GetPixels((int)targetScreenPos1.x, (int)targetScreenPos0.y, width, height);
			Destroy(tex);
			Texture2D destTex = new Texture2D(width, height);
			destTex.SetPixels(pix);
			destTex.Apply();

			screenshotTexture.texture = destTex;
			screenshotTaken = true;
			
		}

		void doLoadTimed() {

			Application.LoadLevel("timed");

		}
		void doLoadMenue() {

			Application.LoadLevel("menue");

		}

		/// <summary>
		/// Moves each list entry onto the finish panel. Words longer than
		/// Defines.FINISH_MAX_TRANSFER_WORDS are hidden and found words get the found colours.
		/// Unfound words, whose placeholder starts with an underscore, are shown as the real word
		/// in lower case on the plain background.
		/// </summary>
		void transferWordsToFinishPanel() {

			for(int i = 0; i < GameData.GAME_wordCount; i++) {
				if(GameData.wordsArr[i].Length > Defines.FINISH_MAX_TRANSFER_WORDS) {
					GameData.wordListWordsGO[i].SetActive(false);	
				} else {

					GameData.wordListWordsGO[i].transform.SetParent(finishWordlistContentGO.transform);

					if(GameData.foundWords[i].Substring(0,1) != "_") {
						GameData.wordListWordsGO[i].GetComponent<Image>().color = finishWordFoundBGCOL;
						GameData.wordListWordsGO[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().color = finishWordTextFoundCOL;
					} else {
						GameData.wordListWordsGO[i].SetActive(true);
						GameData.wordListWordsGO[i].GetComponent<Image>().color = finishWordBGCOL;
						GameData.wordListWordsGO[i].GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.wordsArr[i].ToLower();
					}
				}
			}

		}

		/// <summary>
		/// Applies only to a single-player game with a selected level. It restores the saved score,
		/// the found-word count and each saved found word from PlayerPrefs keys prefixed
		/// "Lvl_&lt;level&gt;_", and clears the matching wordsArr entry.
		/// </summary>
		void loadFoundWords() {

			if(PlayerData.data.GAME_type == "singleplayer" && PlayerData.data.GAME_selectedLevel > 0) {

				GameData.GAME_SCORE = PlayerPrefs.GetInt("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_score");
				GameData.GAME_wordsFound = PlayerPrefs.GetInt("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_foundWords");
				for(int a = 0; a < GameData.GAME_wordCount; a++) {

					if(PlayerPrefs.HasKey("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_foundWord_"+a.ToString())) {

						GameData.foundWords[a] = PlayerPrefs.GetString("Lvl_"+PlayerData.data.GAME_selectedLevel.ToString()+"_foundWord_"+a.ToString());
						GameData.wordsArr[a] = string.Empty;

					}

				}

			}
		
		}

		void respawnWordList() {

		for(int i = 0; i < GameData.GAME_wordCount; i++) {

			if (i < 2000) {
				GameData.wordListWordsGO[i] = Instantiate(wordPrefabGO, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
				GameData.wordListWordsGO[i].transform.SetParent(wordListContentGO.transform);
				GameData.wordListWordsGO[i].transform.GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.foundWords[i];
				GameData.wordListWordsGO[i].transform.localScale = new Vector3(1f,1f,1f);
			
				if(!GameData.GAME_blanksEnabled && (GameData.foundWords[i] == string.Empty || GameData.foundWords[i].Substring(0,1) == "_")) {

					GameData.wordListWordsGO[i].SetActive(false);	

				}
			}
			
		}

		}
		
		/// <summary>
		/// Gives each word without a found entry a placeholder of one underscore per letter, so
		/// "cat" becomes "___". It then creates a list entry showing that text for each of the
		/// first 2000 words. Unless blanks are enabled, entries that still start with an underscore
		/// are hidden. Removing the cover at the end lets letters be dragged.
		/// </summary>
		void configureWordArrays() {

		for(int i = 0; i < GameData.GAME_wordCount; i++) {

				if(GameData.foundWords[i] == null || GameData.foundWords[i] == string.Empty) {

					GameData.foundWords[i] = string.Empty;
					for(int a = 0; a < GameData.wordsArr[i].Length; a++) {

						GameData.foundWords[i] += "_";

					}

				}
				
				if (i < 2000) {
						GameData.wordListWordsGO[i] = Instantiate(wordPrefabGO, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
						GameData.wordListWordsGO[i].transform.SetParent(wordListContentGO.transform);
						GameData.wordListWordsGO[i].transform.localScale = new Vector3(1f,1f,1f);
						GameData.wordListWordsGO[i].transform.GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.foundWords[i];
				
						if(!GameData.GAME_blanksEnabled && (GameData.foundWords[i] == string.Empty || GameData.foundWords[i].Substring(0,1) == "_")) {

							GameData.wordListWordsGO[i].SetActive(false);	

						}

				}

				}

				wordListCoverGO.SetActive(false);

		}

		/// <summary>
		/// Creates one inactive letter object per character of mainWord at the slot of the same
		/// index, labelled and valued in upper case and linked to the wordController. letterSlotGO
		/// needs at least as many slots as the word has letters. FixedUpdate sets isFillingLetters
		/// back to true right after this call.
		/// </summary>
		void initiateLetters() {

			GameData.lettersGOList = new List<GameObject>();
			GameData.letterGOList = new int[GameData.mainWord.Length];
			//initialize game objects and grid positions
			for (int i = 0; i < GameData.mainWord.Length; i++) {

				GameData.letterGOList[i] = 0;

				GameObject newGo  = Instantiate (letterPrefabGO, letterSlotGO[i].transform.position, Quaternion.identity) as GameObject;
				newGo.transform.SetParent(letterAreaGO.transform);
				newGo.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
				newGo.transform.GetComponentInChildren<Transform>().Find("text").GetComponent<Text>().text = GameData.mainWord[i].ToString().ToUpper();
				newGo.GetComponent<letterController>().letterValue = GameData.mainWord[i].ToString().ToUpper();
				newGo.GetComponent<letterController>().word = wordGO.GetComponent<wordController>();

				//start from top with shuffled in letters
				newGo.SetActive(false);

				GameData.lettersGOList.Add(newGo);
			}
			isFillingLetters = false;
		}

		/// <summary>
		/// On the first call after a reset, builds a random permutation in fillPosDone by redrawing
		/// each position until it differs from all earlier ones. It then reveals letters in index
		/// order, letter i once 0.05 × i seconds have passed since fillLettersStartTime. The loop
		/// stops at the first letter not yet due, so displayFilled is set only when the last letter
		/// is shown. Six letters take just over 0.25 seconds.
		/// </summary>
		void fillLetters() {

		if(fillPosDone[0] == 0) {
		// first time: create random fill positions for letters
		fillPosDone[0] = Random.Range(0, GameData.mainWord.Length);
		for(int i = 1; i < GameData.mainWord.Length; i++) {
		int pos = -1;
		bool takenPos = true;
		while(pos == -1 || takenPos) {
			takenPos = false;
			pos = Random.Range(0, GameData.mainWord.Length);
			for(int a = 0; a < i; a++) {
				if(fillPosDone[a] == pos) {
					takenPos = true;
				}
			}
		}
		fillPosDone[i] = pos;
		
		}
		
		} // init end

        for (int i = 0; i < GameData.mainWord.Length; i++) {

            if (fillLettersStartTime + (0.05f * i) < Time.time) {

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

	/// <summary>
	/// Resets shared round state, sets the countdown to Defines.TIMED_GAME_LENGTH and reads whether
	/// the first video ad has ever played. It then starts the word download and, for players who
	/// see ads, configures the video ad service. It also increments the "zenStarted" counter in
	/// PlayerPrefs.
	/// </summary>
	void Start() {

		GameData.resetValues();

        gameStarted = false;

		lastAdRequest = Time.time;

		lastTimeCheck = 0;
		GameData.TIMED_timer = Defines.TIMED_GAME_LENGTH;
		GameData.GAME_game_finished = false;
		// -1 marks that letters are not yet fully shown; FixedUpdate sets the real time once the
		// last letter appears.
		GameData.GAME_start_time = -1;

		if(PlayerPrefs.GetString("initialAdPlayed") == "yes") {

			initialAdPlayed = true;

		} else {

			initialAdPlayed = false;

		}

		lastSaveTime = Time.time;
		GameData.GAME_save_needed = false;
		
		displayFilled = false;
		
		wordsLoaded = false;
		
		StartCoroutine(getRandomWordsFromDB());

		if(!PlayerData.data.PLAYER_adFree) {

			AdColony.Configure("version:1.0,store:google",adcol_appId,adcol_zoneString);

		}

		PlayerPrefs.SetInt("zenStarted",PlayerPrefs.GetInt("zenStarted")+1);

	}

	void FixedUpdate() {

		// CHECK IF GAME LOGIC MAY BE STARTED:
		// TUTORIAL MAY BE SHOWN BUT LETTERS NEED TO BE FILLED AFTER TUTORIAL!!!!!
		// ! GAME HAS BEEN STARTED ALREADY? LETTER FILL
		// ! WORD DATA LOADED
		// ! MAY TUTORIAL PANEL IS ACTIVE?

				if(!gameStarted) {
					// The round starts once there is no tutorial or it has been hidden; the first
					// countdown step comes about a second later.
					if(tutorialGO == null || !tutorialGO.activeSelf) {

						gameStarted = true;
						lastTimeCheck = Time.time;

					}
				}

				// GAME STARTEN - BUCHSTABEN ANZEIGEN
				if(gameStarted && wordsLoaded && !displayFilled) {
					//MAIN LETTER FILLING START HERE

						if(!isFillingLetters) {

								// The first pass creates the letters and starts the reveal clock;
								// later passes reveal letters until displayFilled is set.
								GetComponent<AudioSource>().PlayOneShot(shufflingSND);
								initiateLetters();

								fillLettersStartTime = Time.time;
								isFillingLetters = true;
								fillPosDone = new int[GameData.mainWord.Length];

						} else {

								fillLetters();

								if(displayFilled) {

								GameData.GAME_start_time = Time.time;
								GameData.GAME_level_start_time = Time.time;

								}

						}
				}

				// Counts down one step each time more than a second has passed since the last
				// step, while the round runs and the pause panel is hidden. A tick sounds at 5
				// down to 1, and the tick-tack object appears from 20 down. Reaching 0 or below
				// shows the alarm and ends the round.
				if(!GameData.GAME_game_finished && gameStarted && wordsLoaded && !pausePanelGO.activeSelf && lastTimeCheck+1 < Time.time) {

						lastTimeCheck = Time.time;
						GameData.TIMED_timer--;
						
						if(GameData.TIMED_timer < 6 && GameData.TIMED_timer >= 1) {

							GetComponent<AudioSource>().PlayOneShot(clock_tick);

						}

						if(GameData.TIMED_timer < 21 && GameData.TIMED_timer >= 0) {

							if(!clockTickTackGO.activeSelf) {
								clockTickTackGO.SetActive(true);
							}

						}

						if(GameData.TIMED_timer == 0 || GameData.TIMED_timer < 0) {

							clockAlarmGO.SetActive(true);

							GameData.GAME_game_finished = true;

						}

				}

				// finishTime becomes positive here, so this end-of-round block runs only once per
				// scene.
				if(GameData.GAME_game_finished && finishTime <= 0) {

							finishTime = Time.time;

							// AD STUFF

						if ( !PlayerData.data.PLAYER_adFree) {

									// Show video ad if it is available.
									if( AdColony.IsVideoAvailable(adcol_zoneString) && ( !initialAdPlayed || ( initialAdPlayed && PlayerData.data.lastVideoAdPlayed+600 < Time.time ) ) )
										{

											if(!initialAdPlayed) {
												PlayerPrefs.SetString("initialAdPlayed","yes");
												initialAdPlayed = true;
											}

											PlayerData.data.lastVideoAdPlayed = Time.time;
											PlayerData.data.valuesChanged = true;
											AdColony.ShowVideoAd(adcol_zoneString);
											GameData.GAME_last_input = Time.time;

									} else if(gooAds.isInterstitialAvailable()) {

											// AD INTERSTITIAL STUFF
											gooAds.ShowInterstitial();
											PlayerData.data.lastInterAdPlayed = Time.time;
											PlayerData.data.valuesChanged = true;

									}

									adPlayed = true;
							}

							// Counts whole local days from DateTime's tick origin; a new day
							// resets today's best before the new score is compared.
							int today = (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay);
							if(PlayerData.data.TIMED_TODAY_day != today) {

								PlayerData.data.TIMED_TODAY_score = 0;
								PlayerData.data.TIMED_TODAY_day = today;
								PlayerData.data.valuesChanged = true;
							}

							if(GameData.GAME_SCORE > PlayerData.data.TIMED_ALLTIME_score) {

								PlayerData.data.TIMED_ALLTIME_score = GameData.GAME_SCORE;
								PlayerData.data.valuesChanged = true;

							}

							if(GameData.GAME_SCORE > PlayerData.data.TIMED_TODAY_score) {

								PlayerData.data.TIMED_TODAY_score = GameData.GAME_SCORE;
								PlayerData.data.valuesChanged = true;

							}

							// Sends the bests even when neither changed this round.
							StartCoroutine(updateDBScores(PlayerData.data.TIMED_TODAY_score, PlayerData.data.TIMED_ALLTIME_score));
						
						}
				
				// Takes one screenshot once the countdown is below 11, the current word is empty
				// and a quarter second has passed since the last countdown step.
				if(lastTimeCheck+0.25 < Time.time && !screenshotTaken && GameData.TIMED_timer < 11 && wordGO.GetComponent<wordController>().wordText.text == string.Empty) {

						StartCoroutine("takeScreenshot");

				}

				// Opens the finish panel once the ad step has run, or at once for ad-free players.
				// It hides the letters and moves the word list onto the panel.
				if(GameData.GAME_game_finished && (adPlayed || PlayerData.data.PLAYER_adFree) && !finishPanelGO.activeSelf) {

					finishPanelGO.SetActive(true);
					letterAreaGO.SetActive(false);
					transferWordsToFinishPanel();

				}

				// Every 10 seconds, while ads are on and not both ready, requests an interstitial
				// if none is loaded. adsAvailable stays true only when both the interstitial and a
				// video are ready, and that stops further polling.
				if(!PlayerData.data.PLAYER_adFree && !adsAvailable && lastAdRequest+10 < Time.time) {

							adsAvailable = true;
							lastAdRequest = Time.time;

							if(!gooAds.isInterstitialAvailable()) {
								gooAds.RequestInterstitial("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
								adsAvailable = false;
							}

							if(!AdColony.IsVideoAvailable(adcol_zoneString)) {
								adsAvailable = false;
							}

				}

		}

}
