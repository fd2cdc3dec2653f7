/*
 * Removes its GameObject once the missed words are unlocked, either at start or, after
 * startChecking, when the unlock flag turns on within 60 seconds; after that window it stops
 * watching until startChecking is called again.
 */
using UnityEngine;

public class missedWordsController : MonoBehaviour {

    private bool doChecking = false;
    private float checkingStartTime;
    
    public void startChecking(){

        doChecking = true;
        checkingStartTime = Time.time;
        
	}
	
	void Start () {
	
		if (PlayerData.data.PLAYER_wordsUnlocked == true) {						// > destroy GameObject
			
			Destroy(gameObject);
			
		}
	
	}
	
	void FixedUpdate () {
		
		if (doChecking == true && PlayerData.data.PLAYER_wordsUnlocked == true) {
            
            Destroy(gameObject);
            
		}

        if (doChecking == true && checkingStartTime + 60f < Time.time) {

            doChecking = false;

        }

    }
}
