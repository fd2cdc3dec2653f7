/*
 * Drives one level button on the level select screen. loadGame puts the level number, the word in
 * the player's language and the count of words to find on the shared PlayerData object. It then
 * loads the game scene one second later. Start reads the star flags kept in PlayerPrefs to decide
 * whether the cover stays on and which stars are lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelSelectController : MonoBehaviour {

	public int levelNumber;

	public string word_en;
	public string word_ru;
	public string word_de;
	public string word_fr;
	public string word_it;
	public string word_es;
	
	public int wordsToFind;
	
	public GameObject coverGO;
	
	public Sprite starOnIMG;
	public GameObject star1GO;
	public GameObject star2GO;
	public GameObject star3GO;
	
	public void loadGame (){

        PlayerData.data.GAME_selectedLevel = levelNumber;

        PlayerData.data.GAME_type = "singleplayer";
		
		// Language codes other than RU, DE, FR, IT and ES, including an unset one, fall back to
		// the English word.
		if (PlayerData.data.PLAYER_language == "RU") {
			PlayerData.data.GAME_word = word_ru;
		}
		else if (PlayerData.data.PLAYER_language == "DE") {
			PlayerData.data.GAME_word = word_de;
		}
		else if (PlayerData.data.PLAYER_language == "FR") {
			PlayerData.data.GAME_word = word_fr;
		}
		else if (PlayerData.data.PLAYER_language == "IT") {
			PlayerData.data.GAME_word = word_it;
		}
		else if (PlayerData.data.PLAYER_language == "ES") {
			PlayerData.data.GAME_word = word_es;
		}
		else {
			PlayerData.data.GAME_word = word_en;
		}

        PlayerData.data.GAME_words_find = wordsToFind;
		
		// Invoke finds doloadGame by name, so renaming that method stops the load without a
		// compile error.
		Invoke("doloadGame", 1f);
		
	}
	
	void doloadGame () {

        Application.LoadLevel("game");
		
	}
	
	// Use this for initialization
	void Start () {
	
		// Cover und Stars
		
		if (levelNumber > 1) {						// Starts with level[2] -> check prev level -> if done > enable current level
			
			
			// A level unlocks once the previous level's first star is stored; for level 7 the key
			// is star1_lvl6_done, which must hold yes.
			if (PlayerPrefs.GetString("star1_lvl" + (levelNumber - 1) + "_done") == "yes"){
				
				if (coverGO != null) {
					
					coverGO.SetActive(false);
                    
				}
				
				// Stars appear only after the level's own first star; the second and third show
				// unlit and swap to the lit sprite only when their own keys hold yes.
				if (PlayerPrefs.GetString("star1_lvl"+ levelNumber +"_done") == "yes") {
					
                    star1GO.SetActive(true);
                    star1GO.GetComponent<Image>().sprite = starOnIMG;

                    star2GO.SetActive(true);
                    star3GO.SetActive(true);
					
					if (PlayerPrefs.GetString("star2_lvl"+ levelNumber +"_done") == "yes") {

                        star2GO.GetComponent<Image>().sprite = starOnIMG;
						
					}
					
					if (PlayerPrefs.GetString("star3_lvl"+ levelNumber +"_done") == "yes") {

                        star3GO.GetComponent<Image>().sprite = starOnIMG;
						
					}
					
				}
				else {
					
					star1GO.SetActive(false);
                    star2GO.SetActive(false);
                    star3GO.SetActive(false);

				}
				
				// Unlocked levels stop here, so the check below runs only for level 1 and locked
				// levels.
				return;
				
			}
		}
		
		
		// Levels 1, 16, 31, 46 and 61 get their stars drawn even when the previous level is
		// unfinished, but their cover is left as it is. Other locked levels keep the scene's stars
		// and cover.
		if (levelNumber == 1 || levelNumber == 16 || levelNumber == 31 || levelNumber == 46 || levelNumber == 61) {
			
			if (PlayerPrefs.GetString("star1_lvl"+ levelNumber +"_done") == "yes") {

                star1GO.SetActive(true);
                star1GO.GetComponent<Image>().sprite = starOnIMG;

                star2GO.SetActive(true);
                star3GO.SetActive(true);
				
				if (PlayerPrefs.GetString("star2_lvl"+ levelNumber +"_done") == "yes") {

                    star2GO.GetComponent<Image>().sprite = starOnIMG;

				}
				
				if (PlayerPrefs.GetString("star3_lvl"+ levelNumber +"_done") == "yes") {

                    star3GO.GetComponent<Image>().sprite = starOnIMG;

				}
				
			}
			else {
				
				star1GO.SetActive(false);
                star2GO.SetActive(false);
                star3GO.SetActive(false);

            }
			
		}
	
	}
}
