/*
 * Holds the respawn point that RespawnPointBehaviour reports. PlayerDeath moves the "Player"
 * object and every "Moth"-tagged object onto that point's position. currentRespawn must be
 * assigned before a death happens.
 */
using UnityEngine;

public class RespawnManager : MonoBehaviour {
	
	public GameObject currentRespawn;
	int mothsInScene;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void CurrentRespawnPoint(GameObject respawnPoint)
	{
		currentRespawn = respawnPoint;
	}
	
	public void PlayerDeath()
	{
		GameObject player = GameObject.FindWithTag("Player");
		GameObject[] moths = GameObject.FindGameObjectsWithTag("Moth");
		
		foreach(GameObject moth in moths)
		{
			moth.transform.position = currentRespawn.transform.position;
		}
		
		player.transform.position = currentRespawn.transform.position;
	}
	
	public GameObject GetCurrentRespawn()
	{
		return currentRespawn;
	}
}
