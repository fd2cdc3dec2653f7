/*
 * Shows the player's star count in a Text and rewrites it only when the stored count differs from
 * the last value shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class displayStars : MonoBehaviour {
	public Text displayTXT;
	
	private int lastStarAmount;

	public void updateStars() {
		displayTXT.text = PlayerData.data.PLAYER_stars.ToString ();
	}

	void Start() {
		updateStars ();
		lastStarAmount = PlayerData.data.PLAYER_stars;
	}

	void FixedUpdate () {
		if (lastStarAmount != PlayerData.data.PLAYER_stars) {
			updateStars ();
			lastStarAmount= PlayerData.data.PLAYER_stars;
		}
	}
}
