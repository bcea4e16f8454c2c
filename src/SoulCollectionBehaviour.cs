/*
 * Moves in two phases. First it slerps from its spawn point to a random point within
 * randomDistance on each axis. Then it slerps from there toward the player's current position.
 * time advances at speed per second, so with speed 1.7 the outward leg takes about 0.59 s.
 */
using UnityEngine;

public class SoulCollectionBehaviour : MonoBehaviour {
	
	GameObject player;
	Vector3 originalPosition;
	Vector3 randomPosition;
	public float randomDistance = 4.0f;
	public float speed = 1.7f;
	float time = 0;
	bool isTravelingOut = true;
	
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
		originalPosition = transform.position;
		randomPosition = new Vector3(
			originalPosition.x  + Random.Range(-randomDistance,randomDistance),
			originalPosition.y  + Random.Range(-randomDistance,randomDistance),
			originalPosition.z  + Random.Range(-randomDistance,randomDistance));
		
	}
	
	// Update is called once per frame
	void Update () {
		
		time += Time.deltaTime * speed;
		
		if(isTravelingOut)
		{
			transform.position = Vector3.Slerp(originalPosition, randomPosition, time);
			if(time >= 1.0f)
			{
				isTravelingOut = false;
				time = 0;
			}
				
		}
		
		else
		{
			Vector3 destinationPosition = player.transform.position;
			
			transform.position = Vector3.Slerp(randomPosition, destinationPosition, time);
			
			// Slerp clamps t at 1, so once time reaches 1 the object sits on the player. From time
			// 2 on, the trail's duration shrinks by 0.8 times speed per second.
			if(time >= 2)
			{
				GetComponent<TrailRenderer>().time -= speed * 0.8f * Time.deltaTime;
			}
			
		}
		
	}
}
