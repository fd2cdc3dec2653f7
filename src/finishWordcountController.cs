/*
 * Fills the found and total word labels once from GameData, then removes this component from its
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class finishWordcountController : MonoBehaviour {

    public Text foundWordsTXT;
	public Text allWordsTXT;


	// Use this for initialization
	void Start () {
        foundWordsTXT.text = GameData.GAME_wordsFound.ToString();

        allWordsTXT.text = "/ " + GameData.GAME_wordCount.ToString();
        Destroy(this);
    }
	
}
