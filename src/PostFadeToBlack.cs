/*
 * A screen fade. slider rises by 0.5 per second while goingUp and falls otherwise, clamped to
 * 0..1+addToCeiling, so fading from 1 to 0 takes 2 seconds. Each rendered frame passes slider to
 * the shader's "_Slider". When fadeToWhite is set and the fade is going down, a separate material
 * built from fadeToWhiteShader is used instead. NextScene and NextSceneTrigger clear goingUp and
 * wait for slider to reach 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostFadeToBlack : ImageEffectBase {
	
	public float slider = 0.0f;
	public bool goingUp = true;
	float addToCeiling = 0.0f;
	
	public bool fadeToWhite = false;
	public Shader fadeToWhiteShader;
	private Material whiteMaterial;
	
	// Use this for initialization
	void Awake () 
	{
		
		if(fadeToWhite)
		{
			// Built only when fadeToWhite is already true at Awake.
			whiteMaterial = new Material(fadeToWhiteShader);
			whiteMaterial.hideFlags = HideFlags.HideAndDontSave;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(goingUp == true)
		{
		slider += 0.5f * Time.deltaTime;
		}
		else
		{
			slider -= 0.5f * Time.deltaTime;
		}
		
		slider = Mathf.Clamp(slider, 0.0f, 1.0f + addToCeiling);
	}
	
	
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		if(fadeToWhite == true && goingUp == false)
		{

			whiteMaterial.SetFloat("_Slider",slider);
			
			Graphics.Blit(source, destination, whiteMaterial);
			return;
		}
		material.SetFloat("_Slider",slider);
		Graphics.Blit (source, destination, material);
	}

	void OnDestroy ()
	{
		if(whiteMaterial)
			DestroyImmediate(whiteMaterial);
	}

	public void SetAddToCeiling(float amount)
	{
		addToCeiling = amount;
	}
}
