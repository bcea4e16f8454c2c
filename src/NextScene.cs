/*
 * While "Fire1" is held, or when transitionScreen is called, tells the main camera's
 * PostFadeToBlack to fade down. Once its slider reaches exactly 0, loads nextLevel.
 */
using UnityEngine;

public class NextScene : MonoBehaviour {
	
	public string nextLevel;
	bool activated = false;
		
	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetButton("Fire1"))
		{
			GameObject.FindWithTag("MainCamera").GetComponent<PostFadeToBlack>().goingUp = false;
			activated = true;
		}
		
		if (GameObject.FindWithTag("MainCamera").GetComponent<PostFadeToBlack>().slider == 0.0f && activated)
		{
			Debug.Log(nextLevel);
			Application.LoadLevel(nextLevel);
		}
	}
	
	public void transitionScreen()
	{
		GameObject.FindWithTag("MainCamera").GetComponent<PostFadeToBlack>().goingUp = false;
			activated = true;
	}
	
}
