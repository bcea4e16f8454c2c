/*
 * Survives scene loads and keeps one brightness offset. While the BrightnessTest scene is open,
 * horizontal input shifts the offset, moves a marker object to match, and passes the offset to the
 * main camera's PostFadeToBlack. When Dust2 loads, it applies the stored offset to that scene's
 * camera once and removes its own NextScene component. On the title screen it removes NextScene
 * every frame.
 */
using UnityEngine;

public class BrightnessAdjustment : MonoBehaviour {
	private float amountToAdd = 0f;
	public GameObject objectToMove;
    bool levelsAdjusted;

	// Use this for initialization
	void Start () {

        DontDestroyOnLoad(transform.gameObject);

        Debug.Log("start");
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.loadedLevelName == "BrightnessTest") {

			// Holding left and right together cancels out, so the offset stays put.
			if(Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Horizontal") < 0) {
				amountToAdd -= 0.5f * Time.deltaTime;
			}

			if(Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Horizontal") > 0) {
				amountToAdd += 0.5f * Time.deltaTime;
			}

			amountToAdd = Mathf.Clamp(amountToAdd, -1.5f, 1.5f);

			// At the clamped limit of 1.5 the marker sits at x = 6.9, and at -1.5 it sits at x =
			// -6.9.
			objectToMove.transform.position = new Vector3(amountToAdd*4.6f,objectToMove.transform.position.y, objectToMove.transform.position.z);

			PostFadeToBlack postFadeToBlack = GameObject.FindWithTag("MainCamera").GetComponent<PostFadeToBlack>();

			postFadeToBlack.SetAddToCeiling(amountToAdd);

		}

        if (Application.loadedLevelName == "TitleScreen")
        {
            Destroy(gameObject.GetComponent<NextScene>());
        }

        if (Application.loadedLevelName == "Dust2" && !levelsAdjusted)
        {
            Debug.Log(amountToAdd);
            GameObject.FindWithTag("MainCamera").GetComponent<PostFadeToBlack>().SetAddToCeiling(amountToAdd);
            Destroy(gameObject.GetComponent<NextScene>());
            // The object persists across scenes, so this flag limits the camera update to the
            // first Dust2 frame.
            levelsAdjusted = true;
        }
	}
}
