/*
 * Gives other scripts one entry point to a light of either kind. It forwards line-of-sight checks,
 * enabled queries and enable changes to a PointLightEmitter on the same object. It uses a
 * ConeLightEmitter only when no PointLightEmitter is present, so the point emitter wins if both
 * are attached.
 */
using UnityEngine;

public class LightEmitter : MonoBehaviour {

    public bool IsLineOfSight(Vector3 testPosition) {
        PointLightEmitter plLightEmitter = gameObject.GetComponent<PointLightEmitter>();
        ConeLightEmitter coneLightEmitter = gameObject.GetComponent<ConeLightEmitter>();

        if (plLightEmitter != null)
        {
            return plLightEmitter.IsLineOfSight(testPosition);
        }
        else if (coneLightEmitter != null)
        {
            return coneLightEmitter.IsLineOfSight(testPosition);
        }
        else
        {
            // Without either component, queries log an error and return false, treating the light
            // as off and unable to see the point.
            Debug.LogError("Object does not have a ConeLightEmitter or PointLightEmitter component");
            return false;
        }
    }

    public bool GetEnabled() {
        PointLightEmitter plLightEmitter = gameObject.GetComponent<PointLightEmitter>();
        ConeLightEmitter coneLightEmitter = gameObject.GetComponent<ConeLightEmitter>();

        if (plLightEmitter != null)
        {
            return plLightEmitter.GetEnabled();
        }
        else if (coneLightEmitter != null)
        {
            return coneLightEmitter.GetEnabled();
        }
        else
        {
            Debug.LogError("Object does not have a ConeLightEmitter or PointLightEmitter component");
            return false;
        }
    }

    /// <summary>
    /// Unlike the queries, this does nothing and logs nothing when neither component is present.
    /// </summary>
    public void SetEnabled(bool enabled) {
        PointLightEmitter plLightEmitter = gameObject.GetComponent<PointLightEmitter>();
        ConeLightEmitter coneLightEmitter = gameObject.GetComponent<ConeLightEmitter>();

        if (plLightEmitter != null)
        {
            plLightEmitter.SetEnabled(enabled);
        }
        else if (coneLightEmitter != null)
        {
            coneLightEmitter.SetEnabled(enabled);
        }
    }
}
