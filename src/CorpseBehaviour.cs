using UnityEngine;

public class CorpseBehaviour : MonoBehaviour {

    public GameObject Moth;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Replaces the corpse with a fresh Moth at the same pose, plays the sound on this object
    /// before it is destroyed, then removes the corpse.
    /// </summary>
    public void Ressurect() {
        Instantiate(Moth, transform.position, transform.rotation);
        GetComponent<SoundManager>().PlaySound("Ressurect");
        Destroy(gameObject);
        
    }
}
