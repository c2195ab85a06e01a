using UnityEngine;

/// <summary>
/// Shared work of the distortion image effects (twirl, vortex): hands the values to the effect's
/// material and draws the source through it.
/// </summary>
public static class ImageEffects
{
    public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
    {
        material.SetFloat("_Angle", angle * Mathf.PI / 180f);
        material.SetFloat("_CenterX", center.x);
        material.SetFloat("_CenterY", center.y);
        material.SetFloat("_RadiusX", radius.x);
        material.SetFloat("_RadiusY", radius.y);
        Graphics.Blit(source, destination, material);
    }
}
