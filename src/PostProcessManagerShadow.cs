/*
 * Passes each camera frame through the base class material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessManagerShadow : ImageEffectBase {
	
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{	
		Graphics.Blit (source, destination, material);
	}
}
