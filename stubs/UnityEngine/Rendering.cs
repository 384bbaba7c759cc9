// Stand-in for Unity's rendering, light, animation, particles and audio: they keep what is set on
// them and draw or sound nothing. An AudioSource plays silently for its clip's length (or on, if it
// loops).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// An unknown shader name still gives a new Shader in this stub, while Unity's Shader.Find
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            properties["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>
        /// This stub only knows properties that were set on the material (at first just _Color), so
        /// SetColor on any name makes HasProperty true, while Unity answers from the shader's
        /// property list.
        /// </summary>
        public bool HasProperty(string name)
        {
            return properties.ContainsKey(name);
        }

        public Color GetColor(string name)
        {
            object value;
            return properties.TryGetValue(name, out value) ? (Color)value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string name, Color value)
        {
            properties[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            object value;
            return properties.TryGetValue(name + "_Offset", out value) ? (Vector2)value : Vector2.zero;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            properties[name + "_Offset"] = value;
        }

        public Vector2 GetTextureScale(string name)
        {
            object value;
            return properties.TryGetValue(name + "_Scale", out value) ? (Vector2)value : new Vector2(1f, 1f);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            properties[name + "_Scale"] = value;
        }
    }

    // Reading materials gives this renderer its own copies, as in Unity; sharedMaterials does not.
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material[] m_Materials;
        private bool instanced;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material[] sharedMaterials
        {
            // A renderer with no materials gets one new Standard material in this stub, while
            // Unity leaves a fresh renderer with an empty array.
            get { return m_Materials ?? (m_Materials = new[] { new Material(Shader.Find("Standard")) }); }
            set { m_Materials = value; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    m_Materials = sharedMaterials.Select(m => new Material(m)).ToArray();
                    instanced = true;
                }
                return m_Materials;
            }
        }

        public Material material
        {
            get { return materials[0]; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public enum LightShadows
    {
        None,
        Hard
    }

    public class Light : Behaviour
    {
        [SerializeField]
        private LightShadows m_Shadows;

        public LightShadows shadows
        {
            get { return m_Shadows; }
            set { m_Shadows = value; }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The state name is ignored and nothing plays in this stub, while Unity's Animator
        /// switches to that state.
        /// </summary>
        public void Play(string stateName)
        {
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private float m_Pitch = 1f;
        private bool playing;
        private float startTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }

        public bool isPlaying
        {
            get { return playing && m_Clip != null && (m_Loop || Time.unscaledTime - startTime < m_Clip.length / Mathf.Abs(m_Pitch)); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public enum TextAnchor
    {
        LowerCenter = 7
    }

    // There is no Java here: calls do nothing and give defaults.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
