/*
 * Fades the title from transparent to opaque, then makes the subtitle pulse between transparent
 * and opaque indefinitely. Each alpha is written into the _TintColor of the matching material
 * every frame.
 */
using UnityEngine;

public class FadeText : MonoBehaviour {

    public GameObject titleText;
    public GameObject subText;

    public float titleFadeInSpeed = 0.3f;
    public float subFadeInSpeed = 0.3f;

    float titleTransparency;
    float subTransparency;

    bool subRising = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (titleText != null)
        {
            titleTransparency += titleFadeInSpeed * Time.deltaTime;
            titleTransparency = Mathf.Clamp(titleTransparency, 0.0f, 1.0f);

            titleText.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, titleTransparency));
        }

        // The clamp pins the title alpha at exactly 1.0, so the subtitle waits for the title to
        // finish. Without a title object the title alpha stays 0, and the subtitle never appears.
        if (titleTransparency == 1.0 && subText != null)
        {
            // Direction flips only when the clamp has pinned the value at exactly 0 or 1. At speed
            // 0.3, each rise or fall takes about 3.3 seconds.
            if (subTransparency == 0.0)
                subRising = true;

            if (subTransparency == 1.0)
                subRising = false;

            if (subRising)
                subTransparency += subFadeInSpeed * Time.deltaTime;
            else
                subTransparency -= subFadeInSpeed * Time.deltaTime;

            subTransparency = Mathf.Clamp(subTransparency, 0.0f, 1.0f);

            subText.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, subTransparency));
        }
      
	}
}
