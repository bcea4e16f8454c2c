/*
 * Uses the keyboard material when Unity reports no joysticks at start, otherwise the Xbox
 * material. The choice is made only once.
 */
using UnityEngine;

public class KeyboardOrXbox : MonoBehaviour {

    public Material xboxMaterial;
    public Material keyboardMaterial;

	// Use this for initialization
	void Start () {
        if (Input.GetJoystickNames().Length == 0) {
            gameObject.renderer.material = keyboardMaterial;
        }
        else {
            gameObject.renderer.material = xboxMaterial;
        }
	}
}
