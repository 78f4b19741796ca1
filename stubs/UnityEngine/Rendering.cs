// Stand-in for the game engine's API (UnityEngine): materials, renderers, textures, sprites, particles,
// colliders and CanvasGroup. They keep what was set and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material()
        {
            _colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            _floats = new Dictionary<string, float>(source._floats);
            _vectors = new Dictionary<string, Vector4>(source._vectors);
            _colors = new Dictionary<string, Color>(source._colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetVector(string name, Vector4 value) => _vectors[name] = value;
        public Vector4 GetVector(string name) => _vectors.TryGetValue(name, out var v) ? v : default;
        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out var v) ? v : default;
    }

    public class Renderer : Component
    {
        private Material _material;
        private bool _ownMaterial;

        public bool enabled { get; set; } = true;

        // The first read makes this renderer's own copy of the shared material.
        public Material material
        {
            get
            {
                if (!_ownMaterial)
                {
                    // The per-renderer copy keeps the shared material's name, while Unity gives it
                    // an " (Instance)" suffix.
                    _material = _material is null ? new Material() : new Material(_material);
                    _ownMaterial = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _ownMaterial = true;
            }
        }

        public Material sharedMaterial
        {
            get { return _material; }
            set
            {
                _material = value;
                _ownMaterial = false;
            }
        }

        internal override void OnCloned()
        {
            _ownMaterial = false;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    // A blank placeholder: hosts make them with new Sprite().
    public class Sprite : Object
    {
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
        }

        public bool isPlaying { get; private set; }
        /// <summary>
        /// Always false: this stub has no Pause, while Unity reports true when a system is paused.
        /// </summary>
        public bool isPaused { get { return false; } }
        public float duration { get; set; } = 5f;
        public int particleCount { get; private set; }

        public void Play() => Play(true);
        public void Stop() => Stop(true);

        /// <summary>
        /// withChildren is ignored and only this system's flag changes; in Unity it also plays or
        /// stops the child particle systems.
        /// </summary>
        public void Play(bool withChildren)
        {
            isPlaying = true;
        }

        public void Stop(bool withChildren)
        {
            isPlaying = false;
        }

        /// <summary>
        /// The particles are ignored and only size is kept as the count, while Unity copies the
        /// particles into the system.
        /// </summary>
        public void SetParticles(Particle[] particles, int size)
        {
            particleCount = size;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
