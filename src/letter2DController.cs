/*
 * Gives its sprite renderer one of seven sprites at random when the scene starts, then removes
 * this component.
 */
using UnityEngine;

public class letter2DController : MonoBehaviour {

	public SpriteRenderer mySprite;
	
	public Sprite letA;
	public Sprite letD;
	public Sprite letG;
	public Sprite letI;
	public Sprite letR;
	public Sprite letSmiley;
	public Sprite letHeart;

	// Use this for initialization
	void Start () {

		// The integer overload excludes the upper bound, so rand runs from 1 to 7, one value per
		// sprite.
		int rand = UnityEngine.Random.Range(1, 8);
	
		if (rand == 1) {
			
			mySprite.sprite = letA;
			
		}
		else if (rand == 2) {
			
			mySprite.sprite = letD;
			
		}
		else if (rand == 3) {
			
			mySprite.sprite = letG;
			
		}
		else if (rand == 4) {
			
			mySprite.sprite = letI;
			
		}
		else if (rand == 5) {
			
			mySprite.sprite = letR;
			
		}
		else if (rand == 6) {
			
			mySprite.sprite = letSmiley;
			
		}
		else if (rand == 7) {
			
			mySprite.sprite = letHeart;
			
		}
		
		// Only this script is destroyed; the GameObject keeps the chosen sprite.
		Destroy(this);
		
	}
}
