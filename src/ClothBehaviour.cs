using UnityEngine;

public class ClothBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider collider) {
		// Only the player activates the cloth; the trigger collider is removed first so it fires
		// once.
		if(collider.tag == "Player") {
			Destroy(gameObject.collider);
			gameObject.GetComponent<InteractiveCloth>().enabled = true;
		}
	}
}
