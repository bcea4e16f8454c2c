/*
 * Blits each camera frame through the base class material with shadowRenderTexture bound as
 * "_MainTex2", so the shader can combine the two images.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessManager : ImageEffectBase {
	
	public RenderTexture shadowRenderTexture;
	
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		material.SetTexture("_MainTex2", shadowRenderTexture);
		Graphics.Blit (source, destination, material);
	}
}
