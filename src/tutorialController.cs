using UnityEngine;

public class tutorialController : MonoBehaviour {
	
	public string tutorialID;
	public GameObject tutorialGO;
	
	public bool doWaitFor;
	public GameObject waitForGO;
		
	// remove tutorial
	public void removeTutorial() {
		Destroy(tutorialGO);
	}
	
	// display the tutorial
	private void displayTutorial() {
		// The key is written when shown, so the tutorial never appears again on later loads, even
		// if not finished.
		PlayerPrefs.SetString(tutorialID, "yes");
		
		tutorialGO.SetActive(true);	
		
	}
	
	void Start () {
		 
		// first check if tutorial can be skipped or not
		
		if (PlayerPrefs.HasKey(tutorialID)){
			
			Destroy(this.gameObject); // remove check itself
			return;
			
		}
		
		if (doWaitFor == false){
			
			displayTutorial();
			
		}
	}
	
	void Update() {
		
		// With doWaitFor, it waits until waitForGO becomes active; a destroyed waitForGO ends the
		// wait.
		if (doWaitFor == true && waitForGO != null && waitForGO.activeSelf == true){
			
			displayTutorial();
			doWaitFor = false; // shown once
			
		}
	}
}
