/*
 * Collects and syncs the player's profile (language, nick and gender) before the menu may open.
 * While dataOK is false, FixedUpdate either uploads a profile that is already complete or starts
 * dbLookup, a server lookup keyed by device id. Once dbLookup finishes, FixedUpdate opens the
 * language, nick and gender panels one at a time, in that order, for whichever fields are still
 * empty. The panel handlers setLanguage, checkNick and selectGender fill PlayerData and hide their
 * panel. When all fields are set and no panel is open, FixedUpdate starts postDataToDB and sets
 * dataOK, which appController polls before it shows the menu.
 */
using System;
using UnityEngine;
using System.Collections;

public class nickInputController : MonoBehaviour {

	// Variables
	public AudioSource myAudio;
	public GameObject languageSelectionGO;
	public GameObject nickInputGO;
	public keyboardController keyboard;
	public UnityEngine.UI.Text nickTXT;
	public GameObject warnNickTooShortGO;
	public GameObject genderSelectionGO;
	public GameObject loadingGO;
	
	/// <summary>
	/// Becomes true only when language, nick and gender are all empty and there is no database id;
	/// appController reads it to skip the startup ad and to start the menu music.
	/// </summary>
	public bool isVeryFirstRun;
	private bool postingDone;
	private bool onlyDBPostNick;
	/// <summary>
	/// Appended to the hashed input of both requests, so every hash sent depends on it as well as
	/// on the device id or profile values.
	/// </summary>
	string secretKey = "SECRET_KEY_PLACEHOLDER";
	/// <summary>
	/// Set once a lookup has started; it stops FixedUpdate from starting another lookup and
	/// switches it over to handling the panels.
	/// </summary>
	private bool waitForDB;
	/// <summary>
	/// Set at the end of dbLookup whatever the reply was; the panels open only after it is true.
	/// </summary>
	private bool dbLookupFinished;
	
	/// <summary>
	/// Once true, FixedUpdate skips all profile handling.
	/// </summary>
	public bool dataOK;

	void Start(){
		
		// STEP 01: OVERRIDE SETTINGS IF SAVEGAME HAS BEEN DELETED ON FIRST RUN ONLY!
		if (Time.time < 2)
		{
			// Guarded by Time.time, so the reset happens only near app launch and not when this
			// scene is loaded again later in the session.
			isVeryFirstRun = false;
			dataOK = false;
			waitForDB = false;
			dbLookupFinished = false;
			// The loading overlay stays up until FixedUpdate decides the profile is ready.
			loadingGO.SetActive(true);
		}
	}
	
	public void doPostDataNow(){
		
		// Starts the same upload coroutine that FixedUpdate uses.
		StartCoroutine("postDataToDB");
		
	}
	
	public void setLanguage(string lang){
		
		//STEP 02: SET LANGUAGE
		
		PlayerData.data.PLAYER_language = lang;
		PlayerData.data.valuesChanged = true;
		// FixedUpdate checks the panel's activeSelf, so hiding it is what lets the nick step
		// follow.
		languageSelectionGO.SetActive(false);
		
	}
	
	// play click animation
	public void playAni(){
		
		myAudio.Play();
		this.gameObject.GetComponent<Animation>().Play();
		// The Button component is destroyed rather than disabled, so this object cannot fire the
		// click again.
		Destroy(this.GetComponent<UnityEngine.UI.Button>()); // disable button
	}
	
	// if user changes nick text warning text need to be hidden again
	public void valuesChanged(){
		
		warnNickTooShortGO.SetActive(false);
		
	}

	// Function to check the selected gender
	public void selectGender(string gen){
		
		// Any value other than "male" or "female" leaves the gender unchanged but still hides the
		// panel; if the gender is then still empty, FixedUpdate opens the panel again.
		if (gen == "male"){
			PlayerData.data.PLAYER_gender = "male";
		}else if (gen == "female") {
			PlayerData.data.PLAYER_gender = "female";
		}
		PlayerData.data.valuesChanged = true;
		genderSelectionGO.SetActive(false);
		
	}
	
	// Function to check nick text length
	public void checkNick(){
		
		//STEP 03: CHECK NICK
		
		
		if (keyboard.wordLength >= 4){
			
			// store nick
			
			PlayerData.data.PLAYER_nick = nickTXT.text;
			// The length check uses keyboard.wordLength, but the stored nick is the text field's
			// content.
			PlayerData.data.valuesChanged = true;
			
			
			nickInputGO.SetActive(false);
			
		}else{
			// With fewer than four letters the panel stays open and shows the warning until
			// valuesChanged hides it.
			warnNickTooShortGO.SetActive(true);
		}
		
	}
	
	public void rebuildGameStars(){
		
		// Missing PlayerPrefs keys read as 0; for example, Beginner 12 and Student 5 with the
		// other three unset gives 17 stars.
		int calcStars = 0;
		
		calcStars += PlayerPrefs.GetInt("WorldStars_Beginner");
		calcStars += PlayerPrefs.GetInt("WorldStars_Student");
		calcStars += PlayerPrefs.GetInt("WorldStars_Teacher");
		calcStars += PlayerPrefs.GetInt("WorldStars_Professional");
		calcStars += PlayerPrefs.GetInt("WorldStars_WordMania");
		
		PlayerData.data.PLAYER_stars = calcStars;
		
		PlayerData.data.valuesChanged = true;
	}
	
	private IEnumerator dbLookup(){
		
			// The server receives the device id and this hash, built from the device id followed
			// by secretKey.
			string hash = MD5.Md5Sum(SystemInfo.deviceUniqueIdentifier + secretKey);
		
			string post_url = "http://wordgame.example/wordmania/nickController.php?" + "action=get_data&" + "device=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "&hash=" + hash;
			
			WWW hs_post = new WWW(post_url);
			
			// The coroutine resumes in a later frame, once the request has completed.
			yield return hs_post; // Wait until the download is done
			
			if (hs_post.text.StartsWith("ok", StringComparison.Ordinal)){
				
				// The reply is "ok", a separator, then id|nick|gender|adfree|words; dropping the
				// first three characters turns "ok|17|Nick|f|0|1" into "17|Nick|f|0|1", which
				// gives id 17, nick "Nick", gender female, adFree false and words unlocked.
				string result = hs_post.text.Substring(3,hs_post.text.Length-3);
				// "|"[0] is the pipe character, which is the field separator.
				string[] resultArr = result.Split("|"[0]);
				
				
				// STEP 04: UPDATE PLAYERDATA
				
				PlayerData.data.PLAYER_DB_ID = int.Parse(resultArr[0]); // set database id
				
				//STEP 04a: SET DB ID AND DATA
				
				// Do nick
				if (resultArr[1] != string.Empty){
					// An empty nick field keeps the local nick.
					PlayerData.data.PLAYER_nick = resultArr[1];	
				}
				
				
				// Do gender
				if (resultArr[2] == "m"){
					// A gender letter other than m or f keeps the local gender.
					PlayerData.data.PLAYER_gender = "male";	
				}else if (resultArr[2] == "f"){
					PlayerData.data.PLAYER_gender = "female";	
				}
				
				// Adfree or not
				if (resultArr[3] == "1"){
					// The server value replaces the local flag: only "1" sets it, and anything
					// else clears it.
					PlayerData.data.PLAYER_adFree = true;
				}else {
					PlayerData.data.PLAYER_adFree = false;
				}
				
				
				// Words unlocked or not
				if (resultArr[4] == "1"){
					PlayerData.data.PLAYER_wordsUnlocked = true;
				}else {
					PlayerData.data.PLAYER_wordsUnlocked = false;
				}
				
				rebuildGameStars(); // stars
				
				
				PlayerData.data.valuesChanged = true; // save
				
				
				
			}else if (hs_post.text.StartsWith("error", StringComparison.Ordinal)){ // no entry for device found
				
				// An "error" reply means the device has no record; with id 0, FixedUpdate uploads
				// the profile once the panels are filled. A reply with neither prefix changes
				// nothing.
				PlayerData.data.PLAYER_DB_ID = 0;
				PlayerData.data.valuesChanged = true;
				
				
			}
			 
			
			
			// Set on every reply, so FixedUpdate can move on even when the reply was not
			// understood.
			dbLookupFinished = true;
			
			
		}
	
	
	private IEnumerator postDataToDB(){
		
		int adfree;
		
		// Do adfree
		if (PlayerData.data.PLAYER_adFree){
			adfree = 1;
		}else{
			adfree = 0;
		}
		
		int words;
		
		// Do words unlocked
		if (PlayerData.data.PLAYER_wordsUnlocked){
			words = 1;
		}else{
			words = 0;
		}
		
		// This is the device's system-language code, not the PLAYER_language chosen in the panel.
		string lang = getUserLocale();
		
		// Each bool is sent as 0 or 1. The hash covers nick, locale, gender, adfree and words,
		// then secretKey, in that order.
		string hash = MD5.Md5Sum(PlayerData.data.PLAYER_nick + lang + PlayerData.data.PLAYER_gender + adfree.ToString() + words.ToString() + secretKey);
		
		
		string post_url = "http://wordgame.example/wordmania/nickController.php?" + "action=store_nick&" + "nick=" + WWW.EscapeURL(PlayerData.data.PLAYER_nick) + "&" + "lang=" + WWW.EscapeURL(lang) + "&" + "gender=" + WWW.EscapeURL(PlayerData.data.PLAYER_gender) + "&" + "adfree=" + adfree.ToString() + "&" + "words=" + words.ToString() + "&" + "device=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "&" + "hash=" + hash;
		
		WWW hs_post = new WWW(post_url);
		
		
		yield return hs_post; // Wait until the download is done
		
		// A reply that is empty or "0" leaves the id unchanged; any other reply has to be a plain
		// integer for int.Parse.
		if (hs_post.text != string.Empty && hs_post.text != "0"){
			
			PlayerData.data.PLAYER_DB_ID = int.Parse(hs_post.text);
			PlayerData.data.valuesChanged = true; // save changes
			
		}
	}
	
	
	// Get user location : 03 letters
	private string getUserLocale(){
		
		// Maps the name of Application.systemLanguage to a three-letter code sent as lang.
		if (Application.systemLanguage.ToString() == "Afrikaans")
		{
			return "afr";
		}
		
		else if (Application.systemLanguage.ToString() == "Arabic")
		{
			return "ara";
		}
		
		else if (Application.systemLanguage.ToString() == "Basque")
		{
			return "bas";
		}
		
		else if (Application.systemLanguage.ToString() == "Belarusian")
		{
			return "bel";
		}
		else if (Application.systemLanguage.ToString() == "Bulgarian")
		{
			return "bul";
		}
		else if (Application.systemLanguage.ToString() == "Catalan")
		{
			return "cat";
		}
		else if (Application.systemLanguage.ToString() == "Czech")
		{
			return "cze";
		}
		else if (Application.systemLanguage.ToString() == "Danish")
		{
			return "dan";
		}
		else if (Application.systemLanguage.ToString() == "Dutch")
		{
			return "dut";
		}
		else if (Application.systemLanguage.ToString() == "English")
		{
			return "eng";
		}
		else if (Application.systemLanguage.ToString() == "Estonian")
		{
			return "est";
		}
		else if (Application.systemLanguage.ToString() == "Faroese")
		{
			return "far";
		}
		else if (Application.systemLanguage.ToString() == "Finnish")
		{
			return "fin";
		}
		else if (Application.systemLanguage.ToString() == "French")
		{
			return "fre";
		}
		else if (Application.systemLanguage.ToString() == "German")
		{
			return "ger";
		}
		else if (Application.systemLanguage.ToString() == "Greek")
		{
			return "gre";
		}
		else if (Application.systemLanguage.ToString() == "Hebrew")
		{
			return "heb";
		}
		else if (Application.systemLanguage.ToString() == "Hungarian")
		{
			return "hun";
		}
		else if (Application.systemLanguage.ToString() == "Icelandic")
		{
			return "ice";
		}
		else if (Application.systemLanguage.ToString() == "Indonesian")
		{
			return "ind";
		}
		else if (Application.systemLanguage.ToString() == "Italian")
		{
			return "ita";
		}
		else if (Application.systemLanguage.ToString() == "Japanese")
		{
			return "jap";
		}
		else if (Application.systemLanguage.ToString() == "Korean")
		{
			return "kor";
		}
		else if (Application.systemLanguage.ToString() == "Latvian")
		{
			return "lat";
		}
		else if (Application.systemLanguage.ToString() == "Lithuanian")
		{
			return "lit";
		}
		else if (Application.systemLanguage.ToString() == "Norwegian")
		{
			return "nor";
		}
		else if (Application.systemLanguage.ToString() == "Polish")
		{
			return "pol";
		}
		else if (Application.systemLanguage.ToString() == "Portuguese")
		{
			return "por";
		}
		else if (Application.systemLanguage.ToString() == "Romanian")
		{
			return "rom";
		}
		else if (Application.systemLanguage.ToString() == "Russian")
		{
			return "rus";
		}
		else if (Application.systemLanguage.ToString() == "SerboCroatian")
		{
			return "sec";
		}
		else if (Application.systemLanguage.ToString() == "Slovak")
		{
			return "slo";
		}
		else if (Application.systemLanguage.ToString() == "Slovenian")
		{
			// Slovenian gets sl2 while Slovak gets slo, so the two codes stay distinct.
			return "sl2";
		}
		else if (Application.systemLanguage.ToString() == "Spanish")
		{
			return "spa";
		}
		else if (Application.systemLanguage.ToString() == "Swedish")
		{
			return "swe";
		}
		else if (Application.systemLanguage.ToString() == "Thai")
		{
			return "tha";
		}
		else if (Application.systemLanguage.ToString() == "Turkish")
		{
			return "tur";
		}
		else if (Application.systemLanguage.ToString() == "Ukrainian")
		{
			return "ukr";
		}
		else if (Application.systemLanguage.ToString() == "Vietnamese")
		{
			return "vie";
		}
		else if (Application.systemLanguage.ToString() == "Chinese" || Application.systemLanguage.ToString() == "ChineseSimplified" || Application.systemLanguage.ToString() == "ChineseTraditional")
		{
			// All three Chinese variants share one code.
			return "chi";
		}
		
		else
		{
			// Any unlisted language, Unknown included, gives an empty lang, which is still hashed
			// and sent.
			return string.Empty;
		}
	}
	
	// MANAGE DB POSTING AND LOADING
	
	void FixedUpdate () {
		
		if (dataOK == false){
			
			// Profile work is needed while a panel is open, the database id is 0, or any field is
			// null or empty.
			if (languageSelectionGO.activeSelf == true || nickInputGO.activeSelf == true || genderSelectionGO.activeSelf == true || PlayerData.data.PLAYER_DB_ID == 0 || PlayerData.data.PLAYER_language == string.Empty || PlayerData.data.PLAYER_language == null || PlayerData.data.PLAYER_nick == string.Empty || PlayerData.data.PLAYER_nick == null || PlayerData.data.PLAYER_gender == string.Empty || PlayerData.data.PLAYER_gender == null){ // if a gameobject is still visible
				
				// On the first pass, FixedUpdate either uploads right away or starts the lookup.
				if (waitForDB == false){
					
					// User could be complete if loading is somehow interrupted
					
					if (PlayerData.data.PLAYER_DB_ID == 0 && PlayerData.data.PLAYER_language != string.Empty && PlayerData.data.PLAYER_nick != string.Empty && PlayerData.data.PLAYER_gender != string.Empty){
						
						
						// Complete first and store first
						
						StartCoroutine("postDataToDB");
						
						// dataOK is set without waiting for the upload reply, so the menu can open
						// while the request is still running.
						dataOK = true;
						
						loadingGO.SetActive(false);
						
					}else{
						
						if (PlayerData.data.PLAYER_language == string.Empty && PlayerData.data.PLAYER_nick == string.Empty && PlayerData.data.PLAYER_gender == string.Empty){
							if (PlayerData.data.PLAYER_DB_ID == 0){
								isVeryFirstRun = true;
								// Runs only when every field is empty and there is no id, which
								// marks the very first run.
								PlayerData.data.resetPlayerSettings();
							}
						}
						
						
						rebuildGameStars(); // stars
				
						// Set before the coroutine starts, so the next FixedUpdate takes the wait
						// branch instead of starting a second lookup.
						waitForDB = true;
						dbLookupFinished = false;
				
						StartCoroutine("dbLookup");
					}
					
					
				}else {
					
					if (waitForDB == true && dbLookupFinished == true){ // if db has been looked up, make other settings visible
						
						// STEP 04: OPEN LANGUE DIALOG IF NO LANGUAGE SET
						// STEP 05: OPEN NICK INPUT IF NO NAME SET
						
						if (PlayerData.data.PLAYER_language == null || PlayerData.data.PLAYER_language == string.Empty)
						{	
							// enter language if needed
							if (languageSelectionGO.activeSelf == false)
							{
								// Zeroing the id makes the finished profile qualify for the upload
								// below once the panels are closed.
								PlayerData.data.PLAYER_DB_ID = 0;
								languageSelectionGO.SetActive(true);
							}
						}
						
						if (PlayerData.data.PLAYER_language != null && PlayerData.data.PLAYER_language != string.Empty){
						// enter nickname if needed
							if (PlayerData.data.PLAYER_nick == null || PlayerData.data.PLAYER_nick == string.Empty)
							{
								if (nickInputGO.activeSelf == false)
								{
									// The nick panel opens only after a language exists, so the
									// panels never stack.
									PlayerData.data.PLAYER_DB_ID = 0;
									nickInputGO.SetActive(true);
								}
							}
						}
						
						if (PlayerData.data.PLAYER_language != null && PlayerData.data.PLAYER_language != string.Empty && PlayerData.data.PLAYER_nick != null && PlayerData.data.PLAYER_nick != string.Empty){
							if (PlayerData.data.PLAYER_gender == null || PlayerData.data.PLAYER_gender == string.Empty)
						{
							// enter gender if needed
							if (genderSelectionGO.activeSelf == false)
							{
								// The gender panel opens only once both language and nick are set.
								PlayerData.data.PLAYER_DB_ID = 0;
								genderSelectionGO.SetActive(true);
							}
						}
							}
						
						
						// finishing data insert and load from database
						// if all settings are correct
						if (PlayerData.data.PLAYER_language != null && PlayerData.data.PLAYER_language != string.Empty && PlayerData.data.PLAYER_nick != null && PlayerData.data.PLAYER_nick != string.Empty && PlayerData.data.PLAYER_gender != null && PlayerData.data.PLAYER_gender != string.Empty){
							
							// STEP 06: UPLOAD AND DOWNLOAD DATA
							
							// write to database (first run) if no database id is set
								
								if (PlayerData.data.PLAYER_DB_ID == 0 && languageSelectionGO.activeSelf == false && nickInputGO.activeSelf == false && genderSelectionGO.activeSelf == false){
									
									// Uploads only once all fields are filled, the id is 0 and
									// every panel is closed.
									StartCoroutine("postDataToDB");
									dataOK = true;
									
									if (loadingGO.activeSelf == true)
									{
										loadingGO.SetActive(false);
									}
								}
							
						}
						
					}
					
				}
				
				
				
			}else{
				
				if (languageSelectionGO.activeSelf == false && nickInputGO.activeSelf == false && genderSelectionGO.activeSelf == false) { // but only if no gameobject is selected!
					// A complete profile with an id and no open panel needs no server work.
					dataOK = true; // mark data as from db loaded or complete
					loadingGO.SetActive(false);
				}
			}
		}
		
		
		// workaround for potential freeze in auto-handling
		if (Time.time > 5){
			
			// After five seconds this sets dataOK whenever no panel is open, even if the lookup
			// has not answered. It runs every frame, outside the dataOK check.
			if (languageSelectionGO.activeSelf == false && nickInputGO.activeSelf == false && genderSelectionGO.activeSelf == false) { // but only if no gameobject is selected!
				dataOK = true; // mark data as from db loaded or complete
			}
			
		}
	}
}
