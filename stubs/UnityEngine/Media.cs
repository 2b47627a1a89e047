// Stand-in for UnityEngine's rendering, audio, animation, particle and physics types: they keep and report state, nothing is drawn or heard (the engine cannot run here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

        // Every shader exists here; the same object is returned for a name.
        public static Shader Find(string name)
        {
            if (!s_Found.TryGetValue(name, out Shader shader))
            {
                shader = new Shader { name = name };
                s_Found[name] = shader;
            }
            return shader;
        }

        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

        [System.Text.Json.Serialization.JsonConstructor]
        public Material(Shader shader) { this.shader = shader; }

        // A copy with the source's shader and values.
        public Material(Material source)
        {
            shader = source.shader;
            foreach (KeyValuePair<string, float> p in source.m_Floats) m_Floats[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector4> p in source.m_Vectors) m_Vectors[p.Key] = p.Value;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
        public Vector4 GetVector(string name) { return m_Vectors.TryGetValue(name, out Vector4 v) ? v : default(Vector4); }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool isVisible { get { return gameObject.activeInHierarchy; } }
        public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
        public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Plays by the clock: isPlaying while less than the clip's length has passed since Play (always when looping).
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Start;
        float m_Volume = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return m_Playing && clip && (loop || Time.time < m_Start + clip.length); } }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_Start = Time.time + delay;
        }

        public void Stop() { m_Playing = false; }

        void OnEnable()
        {
            if (playOnAwake && clip)
            {
                Play();
            }
        }

        void OnDisable() { m_Playing = false; }
    }

    // Plays by the clock from when it is enabled: a non-looping system stops by itself once its
    // duration has passed. Prefab fields: looping, duration.
    public sealed class ParticleSystem : Behaviour
    {
        bool looping = true;
        float duration = 5f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Start;

        public bool isPlaying { get { return m_Playing && (looping || Time.time - m_Start < duration); } }
        public bool isStopped { get { return !isPlaying; } }

        // With its child systems, as Unity's Play() and Stop().
        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                p.m_Playing = true;
                p.m_Start = Time.time;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                p.m_Playing = false;
            }
        }

        void OnEnable()
        {
            m_Playing = true;
            m_Start = Time.time;
        }

        void OnDisable() { m_Playing = false; }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate,
        BasedOnRenderers
    }

    public class Animation : Behaviour
    {
        public AnimationCullingType cullingType { get; set; }
    }

    public struct AnimatorStateInfo
    {
    }

    public class ScriptableObject : Object
    {
    }

    // Hooks an animator state calls; the base does nothing, as in Unity.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Animations.AnimatorControllerPlayable controller) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, Animations.AnimatorControllerPlayable controller) { }
    }

    public class Camera : Behaviour
    {
        // Stand-in only: the screen-sized frame the camera renders and the target OnRenderImage writes.
        internal RenderTexture m_Source, m_Destination;
    }

    public class CapsuleCollider : Component
    {
    }

    public class CharacterController : Component
    {
    }

    public class Rigidbody : Component
    {
    }

    // Pixels are kept on the CPU side only.
    public class Texture : Object
    {
        internal readonly Color[] m_Pixels;

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }

        public Color GetPixel(int x, int y) { return m_Pixels[y * width + x]; }

        public void SetPixel(int x, int y, Color color) { m_Pixels[y * width + x] = color; }

        // Nothing to upload: GetPixel already reads the pixels set.
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public static class Graphics
    {
        // Copies source into dest (the camera's frames, of one size); no shader runs here, so the material is not applied.
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Array.Copy(source.m_Pixels, dest.m_Pixels, dest.m_Pixels.Length); }
        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }
}

namespace UnityEngine.Animations
{
    public struct AnimatorControllerPlayable
    {
    }
}

namespace UnityEngine.Assertions.Must
{
    // LuaHelper imports this namespace; nothing in it is called.
    public static class MustExtensions
    {
    }
}
