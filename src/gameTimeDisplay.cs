/*
 * Shows the remaining game time for the stages or timed scene. It reads the stages timer from
 * PlayerData and the timed timer from GameData, and shows 0 once GameData marks the game finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameTimeDisplay : MonoBehaviour {

    public Text gameTimeTXT;
    private float lastTime;

	// Use this for initialization
	void Start () {
	    if(Application.loadedLevelName == "stages")
        {
            gameTimeTXT.text = Defines.STAGES_GAME_LENGTH.ToString();
        }
        else if (Application.loadedLevelName == "timed")
        {
            gameTimeTXT.text = Defines.TIMED_GAME_LENGTH.ToString();
        }
        // Starts at -1 so the first FixedUpdate differs from any non-negative timer and writes it.
        lastTime = -1;
	}


    void FixedUpdate()
    {
        // The label is rewritten only when the timer has changed since the last write; other scene
        // names leave it untouched.
        if ((Application.loadedLevelName == "stages") 
            && (GameData.GAME_game_finished == false)  
            && (lastTime != PlayerData.data.STAGES_timer))
        {
            gameTimeTXT.text = PlayerData.data.STAGES_timer.ToString();
            lastTime = PlayerData.data.STAGES_timer;
        }
        else if ((Application.loadedLevelName == "stages")
            && (GameData.GAME_game_finished == true))
        {
            gameTimeTXT.text = "0";
        }
        else if ((Application.loadedLevelName == "timed")
            && (GameData.GAME_game_finished == false)
            && (lastTime != GameData.TIMED_timer))
        {
            gameTimeTXT.text = GameData.TIMED_timer.ToString();
            lastTime = GameData.TIMED_timer;
        }
        else if ((Application.loadedLevelName == "timed")
            && (GameData.GAME_game_finished == true))
        {
            gameTimeTXT.text = "0";
        }
    }

}
