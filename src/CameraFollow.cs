/*
 * Each LateUpdate moves the camera a fixed step of aheadSpeed toward the player, measured from its
 * position with z set to 0. It stops once within 0.3 units.
 */
using UnityEngine;
 
public class CameraFollow : MonoBehaviour {
	public Transform player;
	public float aheadSpeed = 0.01f;
	public float springBackSpeed = 0.01f;
	public float maxAhead = 5f;
	public float minMovement = 0.01f;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 camPos = transform.position;
		Vector3 flatCamPos = new Vector3(camPos.x, transform.position.y,0);
		Vector3 toPlayer = player.transform.position - flatCamPos;

		if(toPlayer.magnitude > 0.3) {
			transform.Translate(toPlayer.normalized * aheadSpeed, Space.World);
			

		}
	 }
}
