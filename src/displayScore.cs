using UnityEngine;
using UnityEngine.UI;

public class displayScore : MonoBehaviour {
	// A game object becomes an instance of this class by attaching it to an game object in Unity
	public Text scoreTXT;

	// Initialization
	void Start () {
		scoreTXT.text = "0";
	}
	
	// Update
	void Update () {
		// "N0" formats with thousand separators and no decimals.
		scoreTXT.text = GameData.GAME_SCORE.ToString("N0");
	}
}
