/*
 * Fades a UI image in from transparent over 0.35 s or out over 0.4 s, ignoring time scale so it
 * also runs while time is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class aniFader : MonoBehaviour {

    public Image target;

    public void fadeIn()
    {

        target.canvasRenderer.SetAlpha(0.0f);

        target.CrossFadeAlpha(1.0f, 0.35f, true);

    }

    public void fadeOut()
    {

        target.CrossFadeAlpha(0.0f, 0.4f, true);

    }
}
