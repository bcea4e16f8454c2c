/*
 * Decides whether points fall inside a cone of light along transform.right. When the light is
 * switched, it turns a set of linked particle renderers, meshes, lights, respawn points and one
 * emissive texture on or off to match. Update watches for off-to-on changes and draws the cone
 * edges as debug rays. The LightEmitter component on the same object forwards calls here when no
 * PointLightEmitter is attached.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LightEmitter))]
public class ConeLightEmitter : MonoBehaviour {

    public bool enabled = true;
    public float spotAngleDegrees;
    public float lightRange = 100f;
    public float amountToTurnOn = 5f;

    public List<GameObject> emittersToTurnOn = new List<GameObject>();
    public List<GameObject> meshesToTurnOn = new List<GameObject>();
    public List<GameObject> lightsToTurnOn = new List<GameObject>();
    public List<GameObject> respawnPointsToTurnOn = new List<GameObject>();

    public GameObject emissiveToTurnOn;
    /// <summary>
    /// Emission texture captured in Start, restored whenever the light is turned back on.
    /// </summary>
    Texture objectEmissive;
    Texture2D blackTex;

    /// <summary>
    /// Holds the previous frame's enabled value, so Update can spot an off-to-on change.
    /// </summary>
    bool lastFrameEnabled = false;
    float spotAngleConverted;

	// Use this for initialization
	void Start () {
        if(enabled)
		    SpawnLights();


        if (emissiveToTurnOn != null)
        {
            objectEmissive = emissiveToTurnOn.renderer.material.GetTexture("_EmissionMap");

        }

        // Runs once at start so every linked object matches the initial state.
        enabledChange();
	}
	
    GameObject[] dustParticles;

	// Update is called once per frame
	void Update () {
        if (!lastFrameEnabled && enabled)
        {
            SpawnLights();
        }

        if (enabled)
        {
            // Yellow rays mark the cone edges at plus and minus spotAngleDegrees. Red rays one
            // degree wider mark the extra degree that IsLineOfSight accepts.
            Vector3 edge = Quaternion.Euler(0, 0, spotAngleDegrees) * transform.right;
            Vector3 edge2 = Quaternion.Euler(0, 0, -spotAngleDegrees) * transform.right;
            Vector3 outerEdge = Quaternion.Euler(0, 0, spotAngleDegrees + 1) * transform.right;
            Vector3 outerEdge2 = Quaternion.Euler(0, 0, -spotAngleDegrees - 1) * transform.right;

            Debug.DrawRay(transform.position, edge * lightRange, Color.yellow);
            Debug.DrawRay(transform.position, edge2 * lightRange, Color.yellow);
            Debug.DrawRay(transform.position, outerEdge * lightRange, Color.red);
            Debug.DrawRay(transform.position, outerEdge2 * lightRange, Color.red);
       
     }
        lastFrameEnabled = enabled;
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }

    void SpawnLights()
    {
    }

    public void EmitLight() { 
        
    }

    /// <summary>
    /// Tests only distance and angle, with no raycast. A point passes if it lies within lightRange
    /// and within spotAngleDegrees plus one degree of transform.right.
    /// </summary>
    public bool IsLineOfSight(Vector3 testPosition)
    {
        if (!enabled)
            return false;

        Vector3 originDisplacement = transform.position - testPosition;

        if (originDisplacement.magnitude > lightRange)
            return false;

        float angle = Vector3.Dot(transform.right, originDisplacement.normalized);

        angle = Mathf.Acos(angle) * 180 / Mathf.PI;
        // The displacement points from the test point back to the light, so this turns the arccos
        // into 180 minus itself. The result is the angle off transform.right. For a point 30
        // degrees off axis, acos gives 150, which becomes 30.
        angle -= (angle-90)*2;

        if (angle < spotAngleDegrees+1)
            return true;
         
        return false;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    /// <summary>
    /// Lights spawn only on an off-to-on change, and then linked objects take the new state. The
    /// sound check compares value with the field just set from it, so the Light sound plays on
    /// every call when a SoundManager is attached.
    /// </summary>
    public void SetEnabled(bool value)
    {
        if (!enabled)
        {
            if (value) {
                SpawnLights();
            }
        }
        enabled = value;
        enabledChange();
        if(value == enabled)
            if (GetComponent<SoundManager>())
                GetComponent<SoundManager>().PlaySound("Light");
    }

    public float GetAmountToTurnOn()
    {
        return amountToTurnOn;
    }

    /// <summary>
    /// Pushes the current enabled state to each linked particle renderer, mesh renderer, light and
    /// respawn point. A null mesh entry is logged under this object's name and skipped. While the
    /// light is off, the emissive object gets a generated 1x1 emission texture, and while it is on,
    /// it gets the captured one.
    /// </summary>
    void enabledChange()
    {
        foreach (GameObject go in emittersToTurnOn)
        {
            go.GetComponent<ParticleRenderer>().enabled = enabled;
            Debug.Log(go.GetComponent<ParticleRenderer>().enabled);
        }
        foreach (GameObject go in meshesToTurnOn)
        {
            if (go == null)
                Debug.Log(name);
            else
                go.renderer.enabled = enabled;
        }
        foreach (GameObject go in lightsToTurnOn)
        {
            go.GetComponent<Light>().enabled = enabled;
        }
        foreach (GameObject go in respawnPointsToTurnOn)
        {
            go.GetComponent<RespawnPointBehaviour>().SetEnabled(enabled);
        }

        if (emissiveToTurnOn != null)
        {
            if (!enabled)
            {
                if (blackTex == null)
                    blackTex = new Texture2D(1, 1);
                blackTex.SetPixel(1, 1, Color.black);
                blackTex.Apply();

                emissiveToTurnOn.renderer.material.SetTexture("_EmissionMap", blackTex);
            }

            if (enabled)
            {
                emissiveToTurnOn.renderer.material.SetTexture("_EmissionMap", objectEmissive);
            }

        }
    }
}
