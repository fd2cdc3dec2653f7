/*
 * Swaps an object's sprite, UI image sprite and/or text to match the player's language, among EN,
 * RU, DE, FR, IT and ES. Start applies PlayerData's language once and falls back to the English
 * asset when the language is not one of the five others or its asset is missing. Update then
 * watches for changes and calls switchLanguage, which replaces only assets that are set for the
 * new language. Each of the three flags picks which component is touched, and that component must
 * be present on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class languageSwitcher : MonoBehaviour {

    /// <summary>
    /// When true, the object needs a SpriteRenderer; the img_ fields supply one sprite per language
    /// code.
    /// </summary>
    public bool changeImage = true;
    public Sprite img_EN;
    public Sprite img_RU;
    public Sprite img_DE;
    public Sprite img_FR;
    public Sprite img_IT;
    public Sprite img_ES;

    /// <summary>
    /// When true, the object needs a UI Image, fed from the imgGUI_ fields.
    /// </summary>
    public bool changeGUIImage;
    public Sprite imgGUI_EN;
    public Sprite imgGUI_RU;
    public Sprite imgGUI_DE;
    public Sprite imgGUI_FR;
    public Sprite imgGUI_IT;
    public Sprite imgGUI_ES;

    /// <summary>
    /// When true, the object needs a UI Text; an empty txt_ field counts as not set.
    /// </summary>
    public bool changeText;
    public String txt_EN;
    public String txt_RU;
    public String txt_DE;
    public String txt_FR;
    public String txt_IT;
    public String txt_ES;



    /// <summary>
    /// Language last applied, compared each frame against PlayerData to detect a change.
    /// </summary>
    private string oldLanguage;


    /// <summary>
    /// Applies the assets for lang. An unknown code or an unset asset leaves the current sprite or
    /// text as it is, unlike Start, which falls back to English. For example, switching to IT with
    /// imgGUI_IT unset keeps whatever image was shown before.
    /// </summary>
    public void switchLanguage(string lang)
    {
        // The code checks are separate ifs, but a string can equal only one code, so at most one
        // block runs.
        if (lang == "EN")
        {
            if ((changeImage == true) && (img_EN != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_EN;
            }
            if ((changeGUIImage == true) && (imgGUI_EN != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_EN;
            }
            // Text is compared to String.Empty, so an empty entry means no translation for that
            // language.
            if ((changeText == true) && (txt_EN != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_EN;
            }
        }
        if (lang == "RU")
        {
            if ((changeImage == true) && (img_RU != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_RU;
            }
            if ((changeGUIImage == true) && (imgGUI_RU != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_RU;
            }
            if ((changeText == true) && (txt_RU != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_RU;
            }
        }
        if (lang == "DE")
        {
            if ((changeImage == true) && (img_DE != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_DE;
            }
            if ((changeGUIImage == true) && (imgGUI_DE != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_DE;
            }
            if ((changeText == true) && (txt_DE != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_DE;
            }
        }
        if (lang == "FR")
        {
            if ((changeImage == true) && (img_FR != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_FR;
            }
            if ((changeGUIImage == true) && (imgGUI_FR != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_FR;
            }
            if ((changeText == true) && (txt_FR != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_FR;
            }
        }
        if (lang == "IT")
        {
            if ((changeImage == true) && (img_IT != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_IT;
            }
            if ((changeGUIImage == true) && (imgGUI_IT != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_IT;
            }
            if ((changeText == true) && (txt_IT != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_IT;
            }
        }
        if (lang == "ES")
        {
            if ((changeImage == true) && (img_ES != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_ES;
            }
            if ((changeGUIImage == true) && (imgGUI_ES != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_ES;
            }
            if ((changeText == true) && (txt_ES != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_ES;
            }
        }
    }

    // Use this for initialization
    void Start () {		
        // The else branch assigns img_EN without a null check, so English is used both for EN and
        // for any language whose sprite is missing.
        if (changeImage == true)
        {
            // For example, language DE with img_DE set shows img_DE; language DE with img_DE unset
            // falls through to img_EN.
            if ((PlayerData.data.PLAYER_language == "RU") && (img_RU != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_RU;
            }
            else if ((PlayerData.data.PLAYER_language == "DE") && (img_DE != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_DE;
            }
            else if ((PlayerData.data.PLAYER_language == "FR") && (img_FR != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_FR;
            }
            else if ((PlayerData.data.PLAYER_language == "IT") && (img_IT != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_IT;
            }
            else if ((PlayerData.data.PLAYER_language == "ES") && (img_ES != null))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_ES;
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = img_EN;
            }
        }

        // Same fallback order for the UI Image: the player's language if its imgGUI_ sprite is
        // set, otherwise imgGUI_EN.
        if (changeGUIImage == true)
        {
            if ((PlayerData.data.PLAYER_language == "RU") && (imgGUI_RU != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_RU;
            }
            else if ((PlayerData.data.PLAYER_language == "DE") && (imgGUI_DE != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_DE;
            }
            else if ((PlayerData.data.PLAYER_language == "FR") && (imgGUI_FR != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_FR;
            }
            else if ((PlayerData.data.PLAYER_language == "IT") && (imgGUI_IT != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_IT;
            }
            else if ((PlayerData.data.PLAYER_language == "ES") && (imgGUI_ES != null))
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_ES;
            }
            else
            {
                gameObject.GetComponent<Image>().sprite = imgGUI_EN;
            }
        }

        // Same fallback for text; an empty txt_ entry for the chosen language falls back to
        // txt_EN.
        if (changeText == true)
        {
            if ((PlayerData.data.PLAYER_language == "RU") && (txt_RU != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_RU;
            }
            else if ((PlayerData.data.PLAYER_language == "DE") && (txt_DE != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_DE;
            }
            else if ((PlayerData.data.PLAYER_language == "FR") && (txt_FR != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_FR;
            }
            else if ((PlayerData.data.PLAYER_language == "IT") && (txt_IT != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_IT;
            }
            else if ((PlayerData.data.PLAYER_language == "ES") && (txt_ES != String.Empty))
            {
                gameObject.GetComponent<Text>().text = txt_ES;
            }
            else
            {
                gameObject.GetComponent<Text>().text = txt_EN;
            }
        }

        // Recorded so Update does not reapply the language just set here.
        oldLanguage = PlayerData.data.PLAYER_language;
	}
	
	// Update is called once per frame
	void Update () {
	    // Polls each frame, so a language change in PlayerData is picked up without any event or
	    // callback.
	    if (PlayerData.data.PLAYER_language != oldLanguage)
        {
            switchLanguage(PlayerData.data.PLAYER_language);
            // Updating oldLanguage after switching makes each change apply once rather than every
            // frame.
            oldLanguage = PlayerData.data.PLAYER_language;
        }
	}
}
