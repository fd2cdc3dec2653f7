/*
 * On start, fades its Image to transparent over 0.4 s when fadeIn is set, and from transparent to
 * opaque over 0.3 s when fadeOut is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class fader : MonoBehaviour {

    public bool fadeIn = false;
    public bool fadeOut = false;

    void Start () {
	
		if (fadeIn == true) {

            GetComponent<Image>().CrossFadeAlpha(0f, 0.4f, true);

		}
		
		if (fadeOut == true) {

            gameObject.GetComponent<Image>().canvasRenderer.SetAlpha(0f);
			gameObject.GetComponent<Image>().CrossFadeAlpha(1f, 0.3f, true);
			
		}
	
	}

}
