/*
 * Animates a radial-fill spinner: the image fills clockwise, then empties in the other direction,
 * with the Image's own fillClockwise flag holding the current phase. The transform turns about z
 * each time the fill completes.
 */
using UnityEngine.UI;
using UnityEngine;

public class loadingIndicator : MonoBehaviour
{

    Image img;
    bool clockwise;

    // Use this for initialization
    void Start()
    {
        img = gameObject.GetComponent<Image>();
        img.fillAmount = 0;
        clockwise = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (img.fillClockwise == true)
        {

            // Image clamps fillAmount to 0..1, so each phase lasts about one second at any frame
            // rate.
            img.fillAmount += Time.deltaTime;

            if (img.fillAmount >= 1f)
            {

                img.fillClockwise = false;
                clockwise = false;
                transform.Rotate(0f, 0f, transform.rotation.z - 180f);

            }

        }
        else
        {

            img.fillAmount -= Time.deltaTime;

            if (img.fillAmount <= 0f)
            {

                img.fillClockwise = true;
                clockwise = true;

            }

        }

    }
}
