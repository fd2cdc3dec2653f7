/*
 * Shows an ad-free offer panel only while the main menu is visible, and removes itself once the
 * player owns ad-free. After startChecking it watches PlayerData for 60 seconds; if the ad-free
 * flag turns on in that window, it posts the player data through the nick input controller and
 * destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class adFreeController : MonoBehaviour {

    public GameObject panelGO;
    public GameObject mainMenueGO;
    public nickInputController dbInterface;

    private bool doChecking = false;
    private float checkingStartTime;

    public void startChecking() {

        doChecking = true;
        checkingStartTime = Time.time;

    }

    void Start () {
	
		if (PlayerData.data.PLAYER_adFree == true) {						// > destroy GameObject
			
			Destroy(gameObject);
			
		}
	
	}
	
	
	
	void FixedUpdate () {

        // The panel follows the menu's visibility, and is written only when the two differ.
        if (mainMenueGO.activeSelf == true && panelGO.activeSelf == false) {

            panelGO.SetActive(true);

        } 
        else if (mainMenueGO.activeSelf == false && panelGO.activeSelf == true) {

            panelGO.SetActive(false);

        }

        if (doChecking == true && PlayerData.data.PLAYER_adFree == true) {

            dbInterface.doPostDataNow();

            Destroy(gameObject);

        }

        if (doChecking == true && checkingStartTime + 60f < Time.time) {

            doChecking = false;

        }


    }
}
