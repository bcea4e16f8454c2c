using UnityEngine;

/// <summary>
/// SetTarget must be called before the first Update, or the distance read throws.
/// </summary>
public class TrailBehaviour : MonoBehaviour {
	
	public GameObject lightActivationExplosion;
	GameObject targetGameObject;
	public float speed =1.0f; //the speed movement is going to be

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 distance = transform.position - targetGameObject.transform.position;
		// Within 0.2 units the trail lights whichever emitter types the target has, then removes
		// itself.
		if (distance.magnitude < 0.2)
		{
			if(targetGameObject.GetComponent<LightEmitter>())
			{
				targetGameObject.GetComponent<LightEmitter>().SetEnabled(true);
			}
			
			if(targetGameObject.GetComponent<PointLightEmitter>())
			{
				targetGameObject.GetComponent<PointLightEmitter>().SetEnabled(true);
			}
			Destroy(this.gameObject);
		}

		//move the game object towards the thing it is trail behind
		transform.Translate(-distance.normalized *Time.deltaTime * speed ,Space.World );
	}


	public void SetTarget(GameObject target)
	{
		targetGameObject= target;
	}
}
