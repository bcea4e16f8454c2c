/*
 * Moves a moth around the player using the second stick axes, "Horizontal2" and "Vertical2". While
 * any of these is held, the moth builds up an offset from the player, capped at mothMovementRange.
 * When none is held, the offset shrinks and the moth closes in on the player. Each frame it yaws
 * toward 0 or 180 degrees, depending on which side its target lies, and a child's tint alpha
 * follows its distance from the player. While it touches a "Box", it pushes only if enough
 * "Moth"-tagged objects exist. GetCurrentMovement and GetIsPushing expose its velocity and push
 * state to other scripts.
 */
using UnityEngine;

public class MothFollowTargetBehaviour : MonoBehaviour {

	public float mothMovementRange = 10.0f;
	public float minMothRange = 0.1f;
	public float moveSpeed = 1f;
	public float rotateSpeed = 170f;
	public float tiltAmount = 30.0f;
	
	Vector3 currentMovement;
	Vector3 localCurrentMovement;
	GameObject player;
	bool isPushing = false;
	
	// Use this for initialization
	void Start () 
	{
		// Update dereferences player every frame, so an object tagged "Player" must exist when
		// Start runs.
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () 
	{		
		bool moved = false;
		Vector3 distancefromplayer = transform.position - player.transform.position;
		// For example, 5 units from the player with a range of 10 gives 0.5. The value goes above
		// 1 once the moth is farther away than the range.
		float normDistance = distancefromplayer.magnitude/mothMovementRange;
		
		
		Color color = transform.FindChild("CursorMorte/Character001/Root").renderer.material.GetColor("_TintColor");
		color.a = normDistance;
		transform.FindChild("CursorMorte/Character001/Root").renderer.material.SetColor("_TintColor", color);
		
		// Axis values within ±0.1 are ignored. Opposite directions on one axis can't both fire in
		// the same frame.
		if(Input.GetAxis("Horizontal2") > .1f)
		{
			localCurrentMovement += new Vector3(moveSpeed * Time.deltaTime * 1, 0, 0);
			moved = true;
		}
		
		if(Input.GetAxis("Vertical2") > .1f)
		{
			localCurrentMovement += new Vector3(0, moveSpeed * Time.deltaTime * 1, 0);
			moved = true;
		}
		
		if(Input.GetAxis("Horizontal2") < -.1f)
		{
			localCurrentMovement += new Vector3(-moveSpeed * Time.deltaTime * 1, 0, 0);
			moved = true;
		}
		
		if(Input.GetAxis("Vertical2") < -.1f)
		{
			localCurrentMovement += new Vector3(0, -moveSpeed * Time.deltaTime * 1, 0);
			moved = true;
		}
		
		
		// Keeps the direction and shortens the length: an offset of (20,0) with a range of 10
		// becomes (10,0).
		if (localCurrentMovement.magnitude > mothMovementRange)
		{
			localCurrentMovement = mothMovementRange * localCurrentMovement.normalized;
		}
		
		// This snaps the transform's local position, not the offset, to the origin.
		if (localCurrentMovement.magnitude < minMothRange)
		{
			transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}
				
		
		Vector3 difference;
		if(!moved)
		{		
			// With no input, the offset loses 10% per frame (10, 9, 8.1, ...), so its decay
			// depends on frame rate.
			localCurrentMovement = new Vector3(0.9f * localCurrentMovement.x, 0.90f * localCurrentMovement.y, 0);
			Vector3 followVector = player.transform.position;
			difference = followVector - transform.position;
			// The idle approach moves at five times the remaining gap per second, and
			// currentMovement reports that same velocity.
			currentMovement = difference * 5;
			transform.Translate(difference * Time.deltaTime * 5, Space.World);
		}
		else
		{	
			Vector3 followVector = player.transform.position + localCurrentMovement;
			difference = followVector - transform.position;
			Debug.DrawRay(transform.position, difference);
			
			// With input held, the approach rate is one times the gap, slower than when idle.
			currentMovement = difference;
			transform.Translate(difference * Time.deltaTime, Space.World);
		}
		
		
		
		// Yaw steps at rotateSpeed degrees per second: toward 0 when the target is at or to the
		// right, toward 180 when it is to the left. Roll is set directly from the vertical input
		// times tiltAmount.
		if(difference.x >= 0)
			{
			transform.eulerAngles = new Vector3(
					transform.eulerAngles.x, 
					transform.eulerAngles.y - rotateSpeed * Time.deltaTime, 
					Input.GetAxis("Vertical2") * tiltAmount);

			// eulerAngles.y reads back in the range 0..360, so stepping below 0 shows up as about
			// 359. The check above 180 catches that and snaps yaw to 0.
			if(transform.eulerAngles.y < 0 || transform.eulerAngles.y > 180)
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);

		}
		else
		{
			transform.eulerAngles = new Vector3(
				transform.eulerAngles.x,
				transform.eulerAngles.y + rotateSpeed * Time.deltaTime,
				Input.GetAxis("Vertical2") * tiltAmount);

			// Stepping past 180 snaps yaw back to 180.
			if(transform.eulerAngles.y < 0 || transform.eulerAngles.y > 180)
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180.0f, transform.eulerAngles.z);
		}
		
	}	
	
	public void OnCollisionStay(Collision collision)
	{
		
		if(collision.collider.tag == "Box")
		{
			
			isPushing = true;
			// For example, 2 moths against a box needing 4 gives 0.5, and no push happens. A
			// requirement of 0 is let through by the second test below.
			float mothRatio = (float)GameObject.FindGameObjectsWithTag("Moth").Length / collision.collider.GetComponent<BoxBehaviour>().GetMothsToMove();
			if(mothRatio >= 1 || collision.collider.GetComponent<BoxBehaviour>().GetMothsToMove() == 0)
			{
				// The force has unit length along the offset, so a zero offset pushes with zero
				// force.
				collision.collider.rigidbody.AddForce(localCurrentMovement.normalized);
			}
			
		}
	}
	
	public void OnCollisionExit(Collision collision)
	{
		// Cleared on leaving any collider, not only boxes.
		isPushing = false;
	}
	
	public Vector3 GetCurrentMovement()
	{
		return currentMovement;
	}

	public bool GetIsPushing()
	{
		return isPushing;
	}
}
