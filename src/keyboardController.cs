/*
 * Builds a word in a target label from on-screen key presses, capped at maxLetters. A one-shot
 * shift capitalises only the next letter and toggles the two shift button objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class keyboardController : MonoBehaviour {

    public Text targetTXT;
    public int maxLetters;
    public GameObject shiftBtnOnGO;
    public GameObject shiftBtnOffGO;
    public AudioClip delSND;

    public int wordLength;
    private AudioSource myAudio;
    private bool shiftEnabled;

    // Use this for initialization
    void Start () {
        wordLength = 0;
        targetTXT.text = string.Empty;
        shiftEnabled = true;
        myAudio = GetComponent<AudioSource>();
	}

	public void sendLetter(string letter)
    {
        // Pitch rises by 0.1 per typed letter, for example 1.3 for the fourth key; the click plays
        // even when the cap rejects the letter.
        myAudio.pitch = 1 + (wordLength * 0.1f);
        myAudio.Play();
        if ((wordLength + 1) <= maxLetters)
        {
            if (shiftEnabled == true)
            {
                targetTXT.text += letter.ToUpper();
                // Shift turns itself off after one capital letter.
                disableShift();
            }
            else
            {
                targetTXT.text += letter.ToLower();
            }
            wordLength += 1;
        }
    }

    public void deleteLast()
    {
        myAudio.pitch = 1;
        myAudio.PlayOneShot(delSND, 0.6f);
        if (wordLength >= 1)
        {
            wordLength -= 1;
            // Keeps the first wordLength characters, so wordLength must match the label's length.
            targetTXT.text = targetTXT.text.Substring(0, wordLength);
        }
    }

    public void enableShift()
    {
        shiftEnabled = true;
        shiftBtnOffGO.SetActive(false);
        shiftBtnOnGO.SetActive(true);
    }

    public void disableShift()
    {
        shiftEnabled = false;
        shiftBtnOffGO.SetActive(true);
        shiftBtnOnGO.SetActive(false);
    }
}
