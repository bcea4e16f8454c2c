/*
 * Draws a count of objects tagged Moth, plus two hints placed over a chosen light and a chosen
 * moth, each fading in and out. Other scripts switch these through SetMothCounterEnabled,
 * DisplayButtonHint and DisplayMothHint. OnGUI then steps each alpha and draws. Hint positions
 * come from projecting world positions through the main camera found in Start.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {

    public GUIContent mothCounterContent = new GUIContent();
    public GUIStyle mothCounterStyle = new GUIStyle();
    public bool mothCounterEnabled;
    bool mothButtonPressed;
    float mothCounterTransparency;
    public float size = 15;

    public GUIStyle hintStyle = new GUIStyle();
    public Texture lightHint;
    GameObject currentLight;
    bool buttonHintEnabled;
    float buttonHintTransparency;
    Camera mainCamera;


    public GUIStyle mothHintStyle = new GUIStyle();
    public Texture mothHint;
    GameObject currentMoth;
    bool mothHintEnabled;
    float mothHintTransparency;
    

	// Use this for initialization
	void Start () {
        mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

	}
	
	// Update is called once per frame
	void Update () {

	
	}

    void OnGUI()
    {

        // Once triggered, the counter keeps fading in until fully opaque, even if it is disabled
        // meanwhile. After that it fades out unless it is still enabled. At 0.5 per second a
        // fade-in takes 2 seconds, and a fade-out at 0.7 takes about 1.4.
        if (mothCounterTransparency >= 1.0f)
        {
            mothButtonPressed = false;
        }

        if (mothCounterEnabled)
        {
            mothButtonPressed = true;
        }
        if (mothButtonPressed)
        {
            // Unity can call OnGUI several times per frame, and each call adds a full deltaTime
            // step. Fades can therefore run faster than these rates suggest.
            mothCounterTransparency += 0.5f * Time.deltaTime;
        }
        else
        {
            mothCounterTransparency -= 0.7f * Time.deltaTime;
        }

        mothCounterTransparency = Mathf.Clamp(mothCounterTransparency, 0.0f, 1.0f);

        GUI.color = new Color(1.0f, 1.0f, 1.0f, mothCounterTransparency);
        mothCounterContent.text = GameObject.FindGameObjectsWithTag("Moth").Length.ToString();

        // The label rect spans size/15 of the screen in each direction, anchored at the bottom
        // left, so with size 15 it covers the whole screen.
        GUI.Label(new Rect(0, Screen.height - ((float)Screen.height / 15) * (size), ((float)Screen.width /15) * size,  ((float)Screen.height / 15) * size ), mothCounterContent, mothCounterStyle);
        // The font size is set after drawing, so it takes effect on the next call. This uses
        // integer division: at a width of 1920, 1920/50 is 38, and times 15 that gives 570.
        mothCounterStyle.fontSize = ((Screen.width / 50) * (int)size);



        Vector2 pos;
        if (currentLight != null)
        {
            if (buttonHintEnabled)
            {
                buttonHintTransparency += 0.5f * Time.deltaTime;
            }
            else
            {
                buttonHintTransparency -= 0.7f * Time.deltaTime;
            }

            buttonHintTransparency = Mathf.Clamp(buttonHintTransparency, 0.0f, 1.0f);

            GUI.color = new Color(1.0f, 1.0f, 1.0f, buttonHintTransparency);
            // WorldToScreenPoint measures y from the bottom of the screen, so Screen.height minus
            // y converts it to GUI space, which counts from the top.
            pos = GUIUtility.ScreenToGUIPoint(mainCamera.WorldToScreenPoint(currentLight.transform.position));
            GUI.Label(new Rect(pos.x, Screen.height - pos.y, 500, 100), lightHint, hintStyle);

        }

        // This alpha keeps stepping even when no moth is set, so a newly set moth starts from
        // wherever DisplayMothHint left it.
        if (mothHintEnabled)
        {
            mothHintTransparency += 0.5f * Time.deltaTime;
        }
        else
        {
            mothHintTransparency -= 0.7f * Time.deltaTime;
        }

        mothHintTransparency = Mathf.Clamp(mothHintTransparency, 0.0f, 1.0f);

        GUI.color = new Color(1.0f, 1.0f, 1.0f, mothHintTransparency);

        Vector2 pos2;
        if (currentMoth != null)
        {
    
            pos2 = GUIUtility.ScreenToGUIPoint(mainCamera.WorldToScreenPoint(currentMoth.transform.position));
            GUI.Label(new Rect(pos2.x, Screen.height - pos2.y, 500, 100), mothHint, mothHintStyle);
        }
    }

    public void SetMothCounterEnabled(bool counterEnabled)
    {
        mothCounterEnabled = counterEnabled;
    }

    /// <summary>
    /// A new light target restarts the hint from fully transparent. Hiding keeps the current
    /// target, so the hint fades out in its last position.
    /// </summary>
    public void DisplayButtonHint(bool display, GameObject light)
    {
        buttonHintEnabled = display;
        if (display && currentLight != light)
        {
            currentLight = light;
            buttonHintTransparency = 0.0f;
        }
    }

    /// <summary>
    /// Works the same way as DisplayButtonHint, but for the moth hint.
    /// </summary>
    public void DisplayMothHint(bool display, GameObject moth)
    {
        mothHintEnabled = display;
        if (display && currentMoth != moth)
        {
            currentMoth = moth;
            mothHintTransparency = 0.0f;
        }
    }

}
