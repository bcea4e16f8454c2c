/*
 * When a "Player"-tagged collider enters this trigger, starts the main camera's fade down. Loads
 * nextLevel once the fade slider reaches 0.
 */
using UnityEngine;

public class NextSceneTrigger : MonoBehaviour {
	
	public string nextLevel;
	bool activated = false;
		
	void Update () {

		if(GameObject.FindWithTag("MainCamera").GetComponent<PostFadeToBlack>().slider == 0.0f && activated)
		{
			Application.LoadLevel(nextLevel);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			GameObject.FindWithTag("MainCamera").GetComponent<PostFadeToBlack>().goingUp = false;
			activated = true;
		}
	}
}
