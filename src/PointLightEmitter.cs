using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof (LightEmitter))]
public class PointLightEmitter : MonoBehaviour {


	public float lightRange = 5.0f;
	public bool enabled = true;
	public float amountToTurnOn= .0f;
	
	public List<GameObject> emittersToTurnOn = new List<GameObject>();
	public List<GameObject> meshesToTurnOn = new List<GameObject>();
	public List<GameObject> lightsToTurnOn = new List<GameObject>();
	public List<GameObject> respawnPointsToTurnOn = new List<GameObject>();
	public GameObject emissiveToTurnOn;
	
	Texture objectEmissive;
	Texture2D newTexture;
	GameObject[] dustParticles;
	
	void Start () 
	{	
		
		if (emissiveToTurnOn != null)
		{
		 	objectEmissive = emissiveToTurnOn.renderer.material.GetTexture("_EmissionMap");
		}
		
		// Applies the inspector's initial state to every linked object at load.
		enabledChange();
	}
	

	void Update () 
	{
		
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, lightRange);
	}
	
	//Return true if this light is on and the test position is within its range.
	public bool IsLineOfSight(Vector3 testPosition)
	{
		if(!enabled)
			return false;
		
		if ((transform.position - testPosition).magnitude < lightRange)
			return true;
	
		return false;
	}
	
	public bool GetEnabled()
	{
		return enabled;
	}
	
	/// <summary>
	/// Every linked object follows the new state. Since value always equals enabled after
	/// assignment, the Light sound plays on every call, including when turning off.
	/// </summary>
	public void SetEnabled(bool value)
	{
		enabled = value;
	
		enabledChange();
		
		if (value == enabled)
		{
			GetComponent<SoundManager>().PlaySound("Light");
		}
	}
	
	void enabledChange()
	{
		foreach(GameObject g in emittersToTurnOn)
		{
			// Each list entry must carry the named component or a renderer, otherwise this throws.
			g.GetComponent<ParticleRenderer>().enabled = enabled;
		}
		foreach(GameObject g in meshesToTurnOn)
		{
			g.renderer.enabled = enabled;
		}
		foreach(GameObject g in lightsToTurnOn)
		{
			g.GetComponent<Light>().enabled = enabled;
		}
		
		foreach(GameObject g in respawnPointsToTurnOn)
		{
			g.GetComponent<RespawnPointBehaviour>().SetEnabled(enabled);
		}
		
		if (emissiveToTurnOn != null)
		{
			if(enabled == false)
			{
				// A 1x1 texture whose pixel is set black is swapped in to remove the glow; it is
				// created on the first call while off and kept for the next.
				if (newTexture == null)
					newTexture = new Texture2D(1, 1);
				newTexture.SetPixel(1, 1, Color.black);
				newTexture.Apply();

		 		emissiveToTurnOn.renderer.material.SetTexture("_EmissionMap", newTexture);
			}
			
			if (enabled == true)
			{
				// Restores the emission map cached in Start.
				emissiveToTurnOn.renderer.material.SetTexture("_EmissionMap", objectEmissive);
			}
		}
	}
	
	public float GetAmountToTurnOn()
	{
		return amountToTurnOn;
	}
}
