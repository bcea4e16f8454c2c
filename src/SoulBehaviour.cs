/*
 * Once the player comes closer than collisionRange, spawns numberOfSoulCollections copies of
 * soulCollection here, plays "CollectLight" and destroys itself.
 */
using UnityEngine;

public class SoulBehaviour : MonoBehaviour {
	
	GameObject player;
	public GameObject soulCollection;
	public float collisionRange;
	public int numberOfSoulCollections = 7;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
	
		if((player.transform.position - transform.position).magnitude < collisionRange)
		{
			for(int i = 0; i < numberOfSoulCollections; i++)
			Instantiate(soulCollection, transform.position, transform.rotation);
			
			// SoundManager plays through a separate new object, so the sound outlives this
			// Destroy.
			gameObject.GetComponent<SoundManager>().PlaySound("CollectLight");
			
			Destroy(gameObject);
		}
	}
}
