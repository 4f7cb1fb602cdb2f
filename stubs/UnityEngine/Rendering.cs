// Stand-in for the Unity engine's rendering holders: Renderer, SpriteRenderer, Sprite, Material, Texture and TextMesh keep the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get { return offsets.TryGetValue("_MainTex", out var v) ? v : Vector2.zero; } }

        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class Renderer : Component
    {
        Material m_material;

        public bool enabled { get; set; } = true;

        /// <summary>The renderer's own material (made on first use, as Unity makes a renderer's material instance).</summary>
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }

        /// <summary>World-space bounds; the host sets them, since no sprite is measured.</summary>
        public Bounds bounds { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
