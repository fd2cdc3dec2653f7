using UnityEngine;

/// <summary>
/// Shows the rating panel at most once per scene load, no earlier than 30 seconds in.
/// </summary>
public class ratingController : MonoBehaviour {

	// Script to display rating and feedback panel
	
	public GameObject ratingBGGO;
	public GameObject ratingPanelBGGO;
	public GameObject ratingPanel;
	bool ratingActivated = false;
	public Animation ani;

	public void setRatingToNever(){

		PlayerPrefs.SetString("rating_general","never");
		
	}

	public void setRatingToLater(){

		PlayerPrefs.SetString("rating_general","later");
		// Stores the launch count at the time of "later", used as the base for the next prompt.
		PlayerPrefs.SetInt("rating_last",PlayerPrefs.GetInt("appStarts"));
		
	}

	public void setRatingToDone(){
		
		PlayerPrefs.SetString("rating_general","done");
		
		
	}
	
	public void doRating(){
		
		Application.OpenURL("market://details?id=com.example.wordmania");
	}

	public void sendEmail(){
		
		Application.OpenURL("mailto:support@wordgame.example?subject=Word Mania Feedback&body=");
		
	}
	
	private void activateRating(){
		
		ani.Play();
		
		ratingBGGO.SetActive(true);
		ratingPanelBGGO.SetActive(true);
		ratingPanel.SetActive(true);
	}
	
	void FixedUpdate () {
		
		// add some time so ad can load!
		
		
		if (ratingActivated == false && Time.time > 30){
			// display rating if PLAYER hasn't rated the app
			
			// check if rating flag has not been set
			// display from the 3rd game start on
			
			if ((PlayerPrefs.GetString("rating_general") == string.Empty && PlayerPrefs.GetInt("appStarts") > 2) || (PlayerPrefs.GetString("rating_general") == "later" && PlayerPrefs.GetInt("rating_last") + 4 < PlayerPrefs.GetInt("appStarts"))){
				
				activateRating();
				ratingActivated = true;
			}
		}
	}
	
}
