/*
 * Camera post-effect that draws each frame through the base class's shader material, after giving
 * that material a ramp texture and an offset.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Grayscale")]
public class GrayscaleEffect : ImageEffectBase
{
    public Texture textureRamp;
    public float rampOffset;

	// Called by camera to apply image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination) {
        material.SetTexture ("_RampTex", textureRamp);
        material.SetFloat ("_RampOffset", rampOffset );
        // The first read of material builds it from the base class's shader.
        Graphics.Blit (source, destination, material);
    }
}
