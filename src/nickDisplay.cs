/*
 * On the first frame, replaces each # in a text label with the player's nickname and then removes
 * itself; the whole object is destroyed when PlayerPrefs has no zenmode_button key.
 */
using UnityEngine.UI;
using UnityEngine;

public class nickDisplay : MonoBehaviour
{
    public Text nickTXT;

    void Awake()
    {

        if (PlayerPrefs.HasKey("zenmode_button") == false)
        {
			
            Destroy(gameObject);
			
        }

    }

    void Update()
    {
        nickTXT.text = nickTXT.text.Replace("#", PlayerData.data.PLAYER_nick.ToString());
        Destroy (this);
    }
}
