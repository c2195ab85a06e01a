// Stand-in for the Unity engine (UnityEngine.Texture, Material, Shader, Renderer, Graphics): plain headless version for running the game's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
    }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
    }

    // Keeps what is set on it; nothing is drawn.
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
        }
    }

    public class Renderer : Component
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }
}
