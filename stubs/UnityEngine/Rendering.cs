// Stand-in for the engine's renderers: nothing is drawn; renderers, sprites and materials keep their values (not the engine; lets the scripts run here)
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(Material source) { if (source != null) { color = source.color; name = source.name; } }
    }

    public class Renderer : Component
    {
        // Each renderer gets its own material copy on first use of `material`, kept outside the
        // fields so a copied object does not share it.
        static readonly ConditionalWeakTable<Renderer, Material> own = new ConditionalWeakTable<Renderer, Material>();
        public bool enabled = true;
        public Material sharedMaterial;

        public Material material
        {
            get
            {
                if (!own.TryGetValue(this, out var m))
                {
                    m = new Material(sharedMaterial);
                    own.AddOrUpdate(this, m);
                }
                return m;
            }
            set { own.AddOrUpdate(this, value); sharedMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Vector2 size = new Vector2(1, 1);
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting = true;
    }
}
