using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(Camera))]
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	
	private Material m_Material;
	
	// Called when the component starts
	protected virtual void Start ()
	{
        // Disable if we don't support image effects
        if (!SystemInfo.supportsImageEffects)
        {
            // Return early, since the shader check below no longer matters.
            enabled = false;
            return;
        }

        // Disable the image effect if the shader can't
        // run on the users graphics card
        if (!shader || !shader.isSupported)
            enabled = false;
    }
    protected Material material
    {
        get
        {
            // The material is created on first access and reused until OnDisable destroys it.
            if (m_Material == null)
            {
                m_Material = new Material(shader);
                // HideAndDontSave keeps the material out of the scene and saved data, so it must
                // be destroyed by hand.
                m_Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    // Called when the component is disabled
    protected virtual void OnDisable()
    {
        // After destruction, m_Material compares equal to null, so re-enabling creates a fresh
        // material.
        if (m_Material)
        {
            // Destroy the material from memory
            DestroyImmediate(m_Material);
        }
    }
}
