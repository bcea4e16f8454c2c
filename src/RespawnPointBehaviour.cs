/*
 * A trigger that, while enabled and touched by the "Player", becomes the RespawnManager's current
 * point. It turns off every lamp listed in previousLights.
 */
using UnityEngine;
using System.Collections.Generic;

public class RespawnPointBehaviour : MonoBehaviour {

	public List<GameObject> previousLights = new List<GameObject>();
	public bool enabled = true;
	
	// Use this for initialization
	void Start () {
	
	}
		
		void OnTriggerStay(Collider other) {
	
			if(enabled)
			{
				GameObject respawnManager = GameObject.FindWithTag("RespawnManager");
				// Comparing against the current point makes the switch run once per new point
				// rather than on every physics step of the stay.
				if(respawnManager.GetComponent<RespawnManager>().GetCurrentRespawn () != this.gameObject && other.tag == "Player")
				{
					foreach(GameObject light in previousLights)
					{
						light.GetComponent<LightEmitter>().SetEnabled(false);				
					}
				respawnManager.GetComponent<RespawnManager>().CurrentRespawnPoint(this.gameObject);
				}
			}
		}
	
	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
