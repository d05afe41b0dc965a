// Stand-in for the Unity engine: materials, textures, renderers, particles, sound and 3D text, with no
// drawing or playing: each keeps what the scripts set, for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material(string name) { this.name = name; }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    // Reading material gives the renderer its own copy, named "<name> (Instance)".
    public class MeshRenderer : Component
    {
        Material current;
        bool own;
        public Material material
        {
            get
            {
                if (!own && current != null)
                {
                    current = new Material(current.name + " (Instance)");
                    own = true;
                }
                return current;
            }
            set
            {
                current = value;
                own = false;
            }
        }
    }

    // Play marks the sound or particles as playing for a short while of game time.
    public class AudioSource : Behaviour
    {
        double playedAt = double.NegativeInfinity;
        public float volume = 1;
        public bool isPlaying => Time.now - playedAt < 0.3;
        public void Play() => playedAt = Time.now;
    }

    public class ParticleSystem : Component
    {
        double playedAt = double.NegativeInfinity;
        Color color = new Color(1, 1, 1);
        public bool isPlaying => Time.now - playedAt < 0.3;
        public MainModule main => new MainModule { system = this };
        public void Play() => playedAt = Time.now;

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.color; set => system.color = value; }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
