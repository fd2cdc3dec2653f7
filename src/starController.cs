using UnityEngine;

/// <summary>
/// updateStars forwards to displayStars; removeItem destroys the whole star object.
/// </summary>
public class starController : MonoBehaviour {

	//animation for stars = fade in and grow
	//then remove object
	
	// variables
	
	public displayStars starsDisplayScript;
	public Animation ani;
	
	public void playAni(){
		ani.Play();
	}
	
	// remove game object
	public void removeItem(){
		Destroy(this.gameObject);
	}
	
	// update stars in ui
	public void updateStars(){
		starsDisplayScript.updateStars();
	}
}
