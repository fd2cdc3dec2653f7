/*
 * A tapped tile sends its uppercase letter to the word display, records its ID at the typed
 * position in the game and stages scenes, updates input tracking, then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class letterController : MonoBehaviour
{
	public int usedAmount;
	public string letterValue;
	public wordController word;
	
	public int letterID = -1;
	
	public void addLetter() {
		word.addLetter(letterValue.ToUpper());
		if (Application.loadedLevelName == "game" || Application.loadedLevelName == "stages")
			GameData.letterGOList[word.wordText.text.Length-1] = letterID;
		GameData.GAME_last_input = Time.time;
		GameData.GAME_isTyping = true;
		GameData.GAME_letterUseCount++;
		gameObject.SetActive(false);
	}
}
