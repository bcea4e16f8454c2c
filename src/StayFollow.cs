using UnityEngine;

/// <summary>
/// Copies the target's pose each frame; target must be assigned or LateUpdate throws.
/// </summary>
public class StayFollow : MonoBehaviour {

	public GameObject target; 

	// Use this for initialization
	void Start () {
		
	}


	//to fix them being one frame behind
	void LateUpdate(){
		transform.position = target.transform.position; 
		transform.rotation = target.transform.rotation;
	}
}
