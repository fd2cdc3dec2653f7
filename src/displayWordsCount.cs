using UnityEngine;
using UnityEngine.UI;

public class displayWordsCount : MonoBehaviour {
	// A game object becomes an instance of this class by attaching it to an game object in Unity
	public Text wordsTXT;

	private int lastCount;

	public void updateDisplay() {
		// -1 never equals a word count, so the next FixedUpdate redraws the label.
		lastCount = -1;
	}

	// Initialization
	void Start () {
		lastCount = -1;
		wordsTXT.text = "WORDS: 0/0";
	}
	
	// Update
	void FixedUpdate () {
		if (lastCount != GameData.GAME_wordsFound) {
			wordsTXT.text = GameData.GAME_wordsFound.ToString () + "/" + GameData.GAME_wordCount.ToString ();
			lastCount = GameData.GAME_wordsFound;
		}
	}
}
