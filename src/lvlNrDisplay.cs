/*
 * Shows the current stage level number, starting at 1, and rewrites the label in FixedUpdate only
 * when PlayerData's level text changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class lvlNrDisplay : MonoBehaviour {

    public Text lvlNr;
    private string lastNr;

	// Use this for initialization
	void Start () {
        lvlNr.text = "1";
        lastNr = "1";
    }

    void FixedUpdate()
    {
        if (PlayerData.data.STAGES_level.ToString() != lastNr)
        {
            lvlNr.text = PlayerData.data.STAGES_level.ToString();
            lastNr = PlayerData.data.STAGES_level.ToString();
        }
    }
}
