/*
 * Shows one step in a chain of tutorial prompts, using the gamepad material when a joystick is
 * connected and the keyboard material otherwise. Each frame, tutorialNumber picks a trigger check.
 * When the check succeeds it sets fading and hasBeenTriggered. The _TintColor alpha moves at 0.5
 * per second toward 0 while fading and toward 0.5 otherwise. Once the alpha is 0 and both flags
 * are set, the step starts nextTutorial and destroys itself.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public int tutorialNumber = 1;
	public Material xboxMaterial;
	public Material keyboardMaterial;
	public GameObject nextTutorial;
	public bool fading;
	public bool hasBeenTriggered;
	public bool hasBeenActivated;
	float time;

	// Use this for initialization
	void Start () {
	
		// An empty joystick list counts as keyboard play.
		if(Input.GetJoystickNames().Length == 0){
			gameObject.renderer.material = keyboardMaterial;
		}
		else{
			gameObject.renderer.material = xboxMaterial;
		}
	}
	
	// Update is called once per frame
	void Update () {
		//test to see if it should start fading
	

		switch(tutorialNumber){
		// Any value outside 1 to 5 runs no check, so that step only fades if fading is set from
		// outside.
		case 1:
			PlayerMovementTrigger();
			break;
		case 2:
			RessurectionTrigger();
			break;
		case 3:
			PushTrigger();
			break;
		case 4:
			LightTrigger();
			break;
		case 5:
			FinalTrigger();
			break;

		}
		//fade stuff
		if(fading){
			Color color = renderer.material.GetColor("_TintColor");
			color.a -= 0.5f * Time.deltaTime;
			// Fading is capped between 0 and 0.5, so a full fade out or in takes one second.
			color.a = Mathf.Clamp(color.a, 0, 0.5f);
			renderer.material.SetColor("_TintColor", color);
		}
		else{
			Color color = renderer.material.GetColor("_TintColor");
			color.a += 0.5f * Time.deltaTime;
			color.a =Mathf.Clamp(color.a, 0, 0.5f);
			renderer.material.SetColor("_TintColor", color);

		}

		//start the next Tutorial
		if(renderer.material.GetColor("_TintColor").a <= 0 && hasBeenTriggered &&hasBeenActivated)
		{
			// A step that no earlier step starts must have hasBeenActivated set beforehand, or it
			// never hands over and never destroys itself.
			if(nextTutorial != null){	
				nextTutorial.GetComponent<Tutorial>().StartTutorial();
			}
			Destroy(this.gameObject);
		}
	}

	void StartTutorial()
	{
		// Clearing fading makes the next step fade in from its current alpha.
		fading = false;
		hasBeenActivated = true;
	}

	//triggers
	void PlayerMovementTrigger()
	{
		GameObject player = GameObject.FindWithTag("Player");
		// Any nonzero movement from the player completes this step.
		if(player.GetComponent<PlayerBehaviour>().GetCurrentMovement().magnitude>0)
		{
			fading = true;
			hasBeenTriggered = true;
		}
	}
	void RessurectionTrigger()
	{
		if(GameObject.Find("CorpseTut")== null)
		{
			fading = true;
			hasBeenTriggered = true;
		}
	}

	void PushTrigger()
	{
		// A spool speed of 0.3 or more counts as pushed.
		if(GameObject.Find("spool").rigidbody.velocity.magnitude >=.3)
		{
			fading = true;
			hasBeenTriggered = true;
		}
	}

	void LightTrigger()
	{
		if(GameObject.Find("PointGameLightTut").GetComponent<PointLightEmitter>().GetEnabled())
		{
			fading = true;
			hasBeenTriggered = true;
		}
	}

	void FinalTrigger()
	{
		// The two-second timer runs only after the step is activated. When it ends, the step also
		// turns on the camera depth of field.
		if(hasBeenActivated)
		{
			time += Time.deltaTime;
			if(time>2)
			{
				fading = true;
				hasBeenTriggered = true;
				GameObject.FindWithTag("MainCamera").GetComponent<DepthOfField>().enabled=true;
			}
		}
	}
}
