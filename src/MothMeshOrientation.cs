using UnityEngine;

public class MothMeshOrientation : MonoBehaviour {
	
	Vector3 forward;
	float pitchMultiplier = 50.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Faces the mesh left or right from the sign of the parent's right vector, and pitches it
		// by that vector's vertical part.
		forward = transform.parent.transform.right;
		float yvalue = 270.0f;
		if(forward.x > 0)
			yvalue = 90.0f;
		transform.eulerAngles = new Vector3(-forward.y * pitchMultiplier, yvalue, 0);
	}
}
