/*
 * Clones its own object at start onto the Light layer with a replacement material. Each frame it
 * then copies visibility, position, rotation and world scale onto the clone so the clone tracks
 * the original.
 */
using UnityEngine;

public class LightPlaneCopy : MonoBehaviour {

    GameObject lightCopy;

    public Material materialToApply;

	// Use this for initialization
	void Start () {
        lightCopy = Instantiate(gameObject, transform.position, transform.rotation) as GameObject;
        lightCopy.name = "!CopyTest";
        lightCopy.layer = LayerMask.NameToLayer("Light");
        lightCopy.renderer.material = materialToApply;
        // Removing this script from the clone stops the clone from cloning itself again in its own
        // Start.
        Destroy(lightCopy.GetComponent<LightPlaneCopy>());
	}
	
	// Update is called once per frame
	void Update () {
        lightCopy.renderer.enabled = renderer.enabled;
        lightCopy.transform.position = transform.position;
        lightCopy.transform.rotation = transform.rotation;
        // The clone has no parent, so its local scale equals the original's world scale.
        lightCopy.transform.localScale = transform.lossyScale;
    }
}
