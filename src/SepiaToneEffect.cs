using UnityEngine;

/// <summary>
/// No parameters are set here; the result depends only on the base shader.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Sepia Tone")]
public class SepiaToneEffect : ImageEffectBase
{
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit (source, destination, material);	// uses a custom Material instead of Material set in Inspector
	}
}
