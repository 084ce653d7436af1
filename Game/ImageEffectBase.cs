using UnityEngine;

/// <summary>
/// OnRenderImage is only called on a camera object, hence the required Camera.
/// </summary>
[RequireComponent (typeof(Camera))]
[AddComponentMenu ("")]
public class ImageEffectBase : MonoBehaviour {

	public Shader shader;

    private Material m_Material;  // The Main Material that we create to modify the image on screen.


	/// <summary>
	/// Checks for support and disables script if not supported. 
	/// </summary>
    protected virtual void Start ()
    {
        

        // Disable if we don't support image effects.
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
        // Disable the image effect if the shader can't run.
		if (!shader || !shader.isSupported) {
            enabled = false;
		}
    }

	
	/// <summary>
	/// Returns a Material that we can use to render the postEffect
	/// </summary>
    protected Material material
    {
        get
        {
            // Created lazily and kept out of the scene file. OnDisable destroys it, so the first
            // access after re-enabling builds a fresh one.
            if (m_Material == null)
            {
                m_Material = new Material(shader);

                m_Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

	
	/// <summary>
	/// Destroy the material when this effect is disabled.
	/// </summary>
    protected virtual void OnDisable()
    {
        if (m_Material)
        {
            DestroyImmediate(m_Material);
        }
    }
}
