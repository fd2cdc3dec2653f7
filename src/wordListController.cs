using UnityEngine;

public class wordListController : MonoBehaviour {
	
	public Color col_wordActivated;
	public Color col_TextActivated;
	
	
	public Color col_wordBold;
	public Color col_TextBold;
	
	private int lastIndex = -1;
	
	/// <summary>
	/// Marks a found word: it clears it from wordsArr, records it, and highlights it as the newest
	/// find.
	/// </summary>
	public void updateWord(string word) {		
		
		
		
		int tWordID = -1;
		// loop through words
		for (int i = 0; i < GameData.GAME_wordCount; i++) {
			
			
			// find word
			if (GameData.wordsArr[i].ToLower() == word.ToLower()) {
				
				// remove word from list
				
				GameData.wordsArr[i] = string.Empty;
				tWordID = i;
				break;
			}
		}
		
		if (tWordID == -1){ // no result
			return;
			
		}
		
		
		
		
		// add to storage if possible
		// only add if the right app is active - stages ;) = e.g. no continue possible added
		if (Application.loadedLevelName == "stages"){
			
			if (PlayerData.data.foundWords.Contains(word.ToLower()) == false){
				PlayerData.data.foundWords.Add(word.ToLower());
			}
			
		}
		
		if (GameData.GAME_blanksEnabled == false){ // if blanks aren't allowed after first level
			
			if (GameData.wordListWordsGO[tWordID] != null){ // and if words are allowed @ first level
				
				GameData.wordListWordsGO[tWordID].SetActive(true); // show them in list
				
				
			}
			
			
			
			
		}
		
		
		
		
		// The previous highlight goes back to the activated colours before the new one is bolded.
		if (lastIndex != -1){
			// remove bold style from last word found
			
			GameData.wordListWordsGO[lastIndex].GetComponent<UnityEngine.UI.Image>().color = col_wordActivated;
			
			// Each list entry needs a child named "text".
			GameData.wordListWordsGO[lastIndex].GetComponentInChildren<Transform>().Find("text").GetComponent<UnityEngine.UI.Text>().color = col_TextActivated;
			
			
			
		}
		
		// update found word
		GameData.foundWords[tWordID] = word.ToUpper();
		
		// display found word as bold one
		if (GameData.wordListWordsGO[tWordID] != null){ // a word without a list entry has nothing to show
			GameData.wordListWordsGO[tWordID].GetComponent<UnityEngine.UI.Image>().color = col_wordBold;
		
			GameData.wordListWordsGO[tWordID].GetComponentInChildren<Transform>().Find("text").GetComponent<UnityEngine.UI.Text>().text = GameData.foundWords[tWordID];
		
		
		
			GameData.wordListWordsGO[tWordID].GetComponentInChildren<Transform>().Find("text").GetComponent<UnityEngine.UI.Text>().color = col_TextBold;
		
		
		
		
			// lastIndex is set only when the word has a list entry.
			lastIndex = tWordID;
		}
	}
}
