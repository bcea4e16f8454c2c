/*
 * When a "Box" hits this web, spawns whichever of lightSoul and particleSystem are set at the
 * web's position, then destroys the web.
 */
using UnityEngine;

public class SpiderWebBehaviour : MonoBehaviour {
	
	public GameObject lightSoul;
	public GameObject particleSystem;
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		if(collisionInfo.collider.tag == "Box")
		{
			if(lightSoul != null)
			{
			Instantiate(lightSoul, transform.position, transform.rotation);
			}
			
			if(particleSystem != null)
			{
				Instantiate(particleSystem, this.gameObject.transform.position, this.gameObject.transform.rotation);
			}
			
			Destroy(this.gameObject);
		}
	}
}
