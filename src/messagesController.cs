/*
 * Shows or hides a message panel together with its all-stars message; continueGame hides both, and
 * showMsgAllStarsDone shows both.
 */
using UnityEngine;

public class messagesController : MonoBehaviour {

    public GameObject panel;
    public GameObject msgAllStars;

	// Use this for initialization
	void Start () {
		
	}

    public void continueGame()
    {
        msgAllStars.SetActive(false);
        panel.SetActive(false);
    }

    public void showMsgAllStarsDone()
    {
        panel.SetActive(true);
        msgAllStars.SetActive(true);
    }
}
