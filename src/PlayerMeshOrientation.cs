/*
 * Turns the player's mesh child to face the last horizontal input and tilts it with the parent's
 * vertical speed. turnedLeft flips on the sign of "Horizontal", and yaw keeps turning at
 * rotationSpeed toward that side. Two range checks snap yaw to baseRotation.y or to baseRotation.y
 * - 180, so it stops there. Pitch and roll are baseRotation plus movement.y times pitchMultiplier:
 * an upward speed of 0.5 with multiplier 2 adds 1 degree.
 */
using UnityEngine;

public class PlayerMeshOrientation : MonoBehaviour {
	
	PlayerBehaviour playerScript;
	Vector3 baseRotation;
	bool turnedLeft = false;
	public float pitchMultiplier = 2.0f;
	public float rotationSpeed = 30.0f;
	
	// Use this for initialization
	void Start () {
	
		// Needs a PlayerBehaviour on the parent, since Update reads its velocity every frame.
		playerScript = transform.parent.GetComponent<PlayerBehaviour>();
		baseRotation = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
	
		Vector3 movement = playerScript.GetCurrentMovement();
		
		if(Input.GetAxis("Horizontal") < 0 && !turnedLeft)
		{
				
				turnedLeft = true;
		}
		
		if(Input.GetAxis("Horizontal") > 0 && turnedLeft)
		{
				turnedLeft = false;
		}
		
		if (turnedLeft)
				{
		transform.Rotate(new Vector3(0,
									rotationSpeed * Time.deltaTime,
									0), Space.World);
				}
			else
				{
		transform.Rotate(new Vector3(0,
									-rotationSpeed * Time.deltaTime,
									0), Space.World);
				}
		
		if(transform.eulerAngles.y < baseRotation.y && transform.eulerAngles.y > baseRotation.y - 90)
				{
						transform.eulerAngles = new Vector3(transform.rotation.x, 
																	baseRotation.y,
																	transform.rotation.z);
				}
		
		if(transform.eulerAngles.y > baseRotation.y - 180 && transform.eulerAngles.y < baseRotation.y - 90)
				{
			
						transform.eulerAngles = new Vector3(transform.rotation.x, 
																	baseRotation.y - 180,
																	transform.rotation.z);
				}
				
				transform.eulerAngles = new Vector3(baseRotation.x + movement.y * pitchMultiplier, transform.eulerAngles.y, 
											    baseRotation.z + movement.y * pitchMultiplier);
	}
}
