// Stand-in for the Unity engine's rendering, sound and animation components. Nothing is drawn or
// played: each keeps what it was told, for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        Material current;
        bool own;

        public bool enabled { get; set; } = true;

        // The first read makes this renderer's own copy.
        public Material material
        {
            get
            {
                if (!own && current != null)
                {
                    current = new Material(current);
                }
                own = true;
                return current;
            }
            set
            {
                current = value;
                own = true;
            }
        }

        public Material sharedMaterial { get { return current; } set { current = value; own = false; } }
    }

    public class AudioSource : Behaviour
    {
        // Names of the clips played, in order, until the host takes them.
        public static readonly List<string> played = new List<string>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip ? clip.name : "(no clip)");
        }
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        // The enabled Camera on the active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }
}
