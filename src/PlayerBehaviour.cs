/*
 * Moves the player from "Horizontal"/"Vertical" input with a damped velocity in the z=0 plane.
 * Each frame it scans every "GameLight" and "Corpse" to find the nearest unlit lamp and the
 * nearest corpse. It darkens the camera vignette while no lamp covers the next position, and calls
 * RespawnManager.PlayerDeath once the vignette is full. On a "Fire1" press it raycasts toward both
 * candidates and picks a reachable one. It then resurrects the corpse or sends a trail toward the
 * unlit lamp. GUIManager hints and the moth counter are updated every frame.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour {
	
	Vector3 currentMovement = new Vector3();
	public float maximum = 8.0f;
	public float moveSpeed = 1.0f;
	public float friction = 2.0f;
	public float minMovement = 0.01f;
	public float activationRange = 3.0f;
	public float darknessSubtraction = 0.5f;
	
	bool blockPushing = false;
	Material vignette;
	GameObject currentTrail;
	float guiTimer;
	float rimLightColor;
	bool rimLightFlash;
	
	public GameObject lightActivationParticle;
	public GameObject mothRessurectionParticle;
	public GameObject trailParticle;
	
	// Use this for initialization
	void Start () {
		
		// Caches the material of the camera's "vignett" child.
		vignette = GameObject.FindWithTag("MainCamera").transform.FindChild("vignett").renderer.material;
		
	}
	
	// Update is called once per frame
	void Update () {	
		
		
		// Re-reads the material when the one on the object found by name differs from the cache,
		// so the slider edits below reach the current renderer.
		if(GameObject.Find("vignett").renderer.material != vignette)
		{  
			vignette = GameObject.Find("vignett").renderer.material;
			
		}
				
		// Pins z to 0 so the player stays in the play plane.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
		
		//handle input
		
		currentMovement.x += Input.GetAxis("Horizontal") * moveSpeed;
		currentMovement.y += Input.GetAxis("Vertical") * moveSpeed;
		
		// Limits the velocity's length to maximum, keeping its direction.
		currentMovement = Vector3.ClampMagnitude(currentMovement, maximum);
		
		currentMovement.x = Mathf.Clamp(currentMovement.x, -maximum, maximum);
		currentMovement.y = Mathf.Clamp(currentMovement.y, -maximum, maximum);
		
		// Dividing by friction each frame damps the velocity. With friction 2 and no input, 8
		// becomes 4, then 2. Constant full input with moveSpeed 1 settles at v = (v+1)/2, that is
		// 1. Friction values of 1 or less do not damp.
		currentMovement = currentMovement / friction;
		
		// Zeroes tiny velocities so the decay actually ends.
		if (currentMovement.magnitude < minMovement)
		{
			currentMovement = new Vector3(0,0,0);
		}
		
		// Translate defaults to local space here.
		transform.Translate(currentMovement * Time.deltaTime);
		
		
		
		//Handle GUI.
		
		GameObject[] lightArray = GameObject.FindGameObjectsWithTag("GameLight");
		GameObject[] corpseArray = GameObject.FindGameObjectsWithTag("Corpse");
		
		// Set when any lamp's IsLineOfSight passes for the position one frame ahead.
		bool lightNearby = false;
		
		// Both arrays must hold at least one object, otherwise indexing throws. The search skips
		// lit lamps; element 0 is kept only when no lamp is unlit.
		GameObject closestLight = lightArray[0];
		GameObject closestCorpse = corpseArray[0];
		
		foreach(GameObject g in lightArray)
		{
			if(((g.transform.position - transform.position).magnitude < (closestLight.transform.position - transform.position).magnitude
			    || closestLight.GetComponent<LightEmitter>().GetEnabled())
			   && !g.GetComponent<LightEmitter>().GetEnabled())
			{
				closestLight = g;
			}
			
			if(g.GetComponent<LightEmitter>().IsLineOfSight(transform.position + (currentMovement * Time.deltaTime)))
			{
				lightNearby = true;
			}
		}
		
		foreach(GameObject g in corpseArray)
		{
			if((g.transform.position - transform.position).magnitude < (closestCorpse.transform.position - transform.position).magnitude)
			{
				closestCorpse = g;
			}
		}
		
		if(!lightNearby)
		{
			// Darkens at 0.25 per second and lightens at 0.6 per second. Starting from the 0.05
			// floor, about 3.8 s in darkness reaches 1.
			vignette.SetFloat("_Slider", vignette.GetFloat("_Slider") + Time.deltaTime * 0.25f);
		}
		else
		{
			vignette.SetFloat("_Slider", vignette.GetFloat("_Slider") - Time.deltaTime * 0.6f);
		}	
		
		// The 0.05 floor also lifts the reset to 0 below back up on the next frame.
		vignette.SetFloat("_Slider", Mathf.Clamp(vignette.GetFloat("_Slider"), 0.05f, 1.0f));
		
		
		// Resetting right after PlayerDeath stops the death from firing again on the next frame.
		if (vignette.GetFloat("_Slider") >= 1.0f)
		{
			GameObject.FindWithTag("RespawnManager").GetComponent<RespawnManager>().PlayerDeath();
			vignette.SetFloat("_Slider", 0.0f);
		}
		
		
		if(Input.GetButtonDown("Fire1"))
		{	
			GameObject target;	
			
			bool closerToLight = false;
			bool closerToCorpse = false;
			
			Vector3 vector3CorpsePosition = new Vector3(closestCorpse.transform.position.x, closestCorpse.transform.position.y, 0);
			Vector3 differenceCorpse = vector3CorpsePosition - transform.position; 
				
			Vector3 vector3LightPosition = new Vector3(closestLight.transform.position.x, closestLight.transform.position.y, 0);
			Vector3 differenceLight = vector3LightPosition - transform.position;
			
			RaycastHit corpseHit;
			RaycastHit lightHit;
			// The corpse ray uses the raw direction, while the light ray uses the z-flattened
			// difference. Both stop at activationRange.
			Physics.Raycast(transform.position, (closestCorpse.transform.position - transform.position), out corpseHit, activationRange);
			Physics.Raycast(transform.position, (differenceLight), out lightHit, activationRange);
			
			Vector3 lightHitOffset = lightHit.point - transform.position;
			// A lamp counts as reachable when the first hit lies within 0.7 of the lamp's
			// distance. For example, a lamp 2.5 away with a hit at 2.0 passes, since 2.7 ≥ 2.5.
			if(lightHitOffset.magnitude + 0.7f >= differenceLight.magnitude)
			{
				closerToLight = true;
			}
			
			if(corpseHit.collider != null)
			{
				if(corpseHit.collider.tag == "Corpse")
				{
					closerToCorpse = true;
				}
			}
			
			// When both are reachable the nearer one wins, and a tie goes to the corpse.
			if(closerToLight && closerToCorpse != false)
			{
				if (differenceCorpse.magnitude > differenceLight.magnitude)
				{
					target = closestLight;
				}
				
				else
				{
					target = closestCorpse;
				}
			}
			else if(closerToLight)
			{
				target = closestLight;
			}
			else if(closerToCorpse)
			{
				target = closestCorpse;
			}
			
			else
			{
				target = null;
			}		
			
			if (target != null)
			{
				if (target.tag == "Corpse" && differenceCorpse.magnitude < activationRange)
				{
					target.GetComponent<CorpseBehaviour>().Ressurect();
					Instantiate(mothRessurectionParticle, target.transform.position, target.transform.rotation);
				}
				
				
				if(target.tag == "GameLight" && differenceLight.magnitude < activationRange)
				{					
					// Pressing near a lamp resets guiTimer, which shrinks the hint radius below
					// back to activationRange.
					guiTimer = 0.0f;
					// A new trail spawns only while currentTrail is null: either none was made yet
					// or the last one has been destroyed.
					if (!target.GetComponent<LightEmitter>().GetEnabled() && currentTrail == null)
					{
						GameObject trail = (GameObject)Instantiate(trailParticle, transform.position, transform.rotation);
						
						trail.GetComponent<TrailBehaviour>().SetTarget(target);
						
						currentTrail = trail;						
					}
				}
			}
	
		}
		
		guiTimer += Time.deltaTime;
		Vector3 lightDisplacement = closestLight.transform.position - transform.position;
		// The hint radius grows by 1 unit per 5 s since the last press: after 10 s it is 3 + 2 =
		// 5.
		if (lightDisplacement.magnitude < activationRange + guiTimer / 5.0f)
		{
			if (!closestLight.GetComponent<LightEmitter>().GetEnabled())
				GameObject.FindWithTag("GUIManager").GetComponent<GUIManager>().DisplayButtonHint(true, closestLight);
			else
				GameObject.FindWithTag("GUIManager").GetComponent<GUIManager>().DisplayButtonHint(false, closestLight);
		}
		else
		{
			GameObject.FindWithTag("GUIManager").GetComponent<GUIManager>().DisplayButtonHint(false, closestLight);
		}
		
		if((closestCorpse.transform.position - transform.position).magnitude < activationRange)
		{
			GameObject.FindWithTag("GUIManager").GetComponent<GUIManager>().DisplayMothHint(true, closestCorpse);
		}
		else
		{
			GameObject.FindWithTag("GUIManager").GetComponent<GUIManager>().DisplayMothHint(false, closestCorpse);
		}
		
		// The moth counter shows only while "Fire1" is held.
		if(Input.GetButton("Fire1"))
		{
			GameObject.FindWithTag("GUIManager").GetComponent<GUIManager>().SetMothCounterEnabled(true);			
		}
		else
		{
			GameObject.FindWithTag("GUIManager").GetComponent<GUIManager>().SetMothCounterEnabled(false);			
		}
	}
	
	
	
	
	public void OnCollisionExit(Collision collision)
	{
		if(collision.collider.tag == "Box")
		{
			blockPushing = false;
		}
	}
	
	public Vector3 GetCurrentMovement()
	{
		return currentMovement;
	}
	
	public void turnEmissive(int value)
	{
	}
}
