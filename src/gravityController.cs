/*
 * On mobile devices, points 2D gravity along the accelerometer's x and y scaled by force, so (0,
 * -1) gives (0, -9.8); elsewhere gravity is untouched.
 */
using UnityEngine;

public class gravityController : MonoBehaviour {

    private Vector2 gravDir;
    public float force = 9.8f;

    void FixedUpdate () {

        if (Application.isMobilePlatform == true) {

            gravDir.x = Input.acceleration.x;
            gravDir.y = Input.acceleration.y;

            Physics2D.gravity = gravDir * force;

        }

    }
}
