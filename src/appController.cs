using UnityEngine;

/// <summary>
/// Drives the main menu: it preloads an interstitial unless the player is ad-free, shows one
/// startup ad, and opens the menu section stored as the return path once nick data is ready.
/// </summary>
public class appController : MonoBehaviour {

	// Variables
	// Game Object Ref
	
	public GameObject langSelectionGO;
	public nickInputController nickInput;
	public GameObject menueGO;
	public GameObject menueMainGO, beginnerLevelsGO, studentLevelsGO, teacherLevelsGO, proLevelsGO, wordmaniaLevelsGO;
	public GameObject menueMusicGO;
	public googleMobileAdsHandler gooAds;
	// control flag
	bool doDisplayMenue = true;
	string returnPath;
	bool initialInterstitialAdShown = false;
	
	bool adsAvailable = false;
	float lastAdRequest;
	
	public void selectAndLoadTimed(){
		
		PlayerData.data.GAME_type = "timed";
		Invoke("doLoadTimed", 1);
		
	}
	
	public void selectAndLoadStages(){
		
		PlayerData.data.GAME_type = "stages";
		Invoke("doLoadStages",1); // delayed loading of stages app
		
	}
	
	public void setReturnPath(string value){
		PlayerPrefs.SetString("returnPath", value);
	}
	
	private void doLoadStages(){
		
		Application.LoadLevel("stages");
		
	}
	
	private void doLoadTimed(){
		
		Application.LoadLevel("timed");
		
	}
	
	void Start () {
		
		print("ver: " + Application.version);
		
		
		// STEP 07: IF DATA IS LOADED THEN WE SHOULD PRELOAD THE INTERSTITIAL AD IF USER IS NOT ADFREE
		
		if (PlayerData.data.PLAYER_adFree == false && gooAds.isInterstitialAvailable() == false){ // ask for interstitial if not available
			adsAvailable = false;
			gooAds.RequestInterstitial("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
			lastAdRequest = Time.time;
		}else{
			adsAvailable = true;
			lastAdRequest = Time.time;
		}
		
		
		// Time.time counts from app launch, so this block runs only when the menu starts right
		// after launch, not when coming back from a game scene.
		if (Time.time < 2){
			

			PlayerPrefs.SetString("returnPath", string.Empty); // always move player back to main menu after app launch
			
			// STEP 08: TREAT DATA LOADED
			// let's set app data to zero first if a delete has been made!
			PlayerPrefs.SetString("initialAdPlayed", "no");
			
			
			PlayerPrefs.SetInt("appStarts", PlayerPrefs.GetInt("appStarts") + 1);
			
			initialInterstitialAdShown = false;
			
			// These are set far below any Time.time value, so the last ads count as long past.
			PlayerData.data.lastInterAdPlayed = -9999f;
			PlayerData.data.lastVideoAdPlayed = -9999f;
			PlayerData.data.valuesChanged = true; // propagate player data changes
			
			
			nickInput.rebuildGameStars();
			
		}
		
		
	}
	
	
	void FixedUpdate() {
		
		
		// STEP 09: DISPLAY INITIAL AD
		
		// show ad at startup if possible
		
		if (PlayerData.data.PLAYER_adFree == false && initialInterstitialAdShown == false && nickInput.isVeryFirstRun == false){
			
			// The startup ad is limited to the first 15 seconds; an interstitial that loads later
			// is not shown as the initial ad.
			if (gooAds.isInterstitialAvailable() == true && Time.time < 15)
			{
				// display interstitial ad
				gooAds.ShowInterstitial();
				initialInterstitialAdShown = true; // ensure that the initial next won't be played twice!
			}
			
			
			
		}
		
		
		// Wait for dataOK - check for language - name - gender - sync - store to database
		
		if (nickInput.dataOK == true && doDisplayMenue == true){
			
			doDisplayMenue = false;
			menueGO.SetActive(true);
			
			// After the first three seconds, music is only switched on here for a first-run
			// player.
			if (Time.time < 3 || nickInput.isVeryFirstRun == true){
				menueMusicGO.SetActive(true);
			}
			
			// An empty or unknown path falls through to the main menu; Start clears it on launch.
			returnPath = PlayerPrefs.GetString("returnPath");
			
			if (returnPath == "beginner_levels"){
				beginnerLevelsGO.SetActive(true);
			}else if (returnPath == "student_levels"){
				studentLevelsGO.SetActive(true);
			}else if (returnPath == "teacher_levels"){
				teacherLevelsGO.SetActive(true);
			}else if (returnPath == "pro_levels"){
				proLevelsGO.SetActive(true);
			}else if (returnPath == "wordmania_levels"){
				wordmaniaLevelsGO.SetActive(true);
			}else{
				menueMainGO.SetActive(true);
			}
			
			
		}
			
			// everytime an update is done check ad status unless adfree!
			// this is needed as we might switch to adfree status @ runtime
			
			if (PlayerData.data.PLAYER_adFree == false && adsAvailable == false && lastAdRequest + 5 < Time.time){
				
				adsAvailable = true;
				lastAdRequest = Time.time;
				
				if (gooAds.isInterstitialAvailable() == false){ // ask for interstitial if not available
					
					gooAds.RequestInterstitial("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
					adsAvailable = false;
				}
			}
			
		}
	}
