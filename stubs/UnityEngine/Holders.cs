// Stand-in for the Unity engine (UnityEngine): rendering, camera, animation, audio, particles and physics
// classes. They are plain holders that keep what is set and give it back: nothing is drawn, animated, played
// or simulated, and no collisions are generated. Exceptions: Rigidbody.MovePosition moves the transform, and
// Camera converts points with a simple perspective projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---------------- camera ----------------
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        RenderTexture m_TargetTexture;

        /// <summary>The first enabled Camera on an active object.</summary>
        public static Camera main
        {
            // Unlike Unity, which looks for an enabled camera tagged MainCamera, this takes the
            // first listed camera whatever its tag.
            get
            {
                foreach (Camera c in Engine.cameras)
                {
                    if (c.m_Destroyed || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                    return c;
                }
                return null;
            }
        }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        public int pixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        public int pixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public void ResetAspect() { }

        float TanHalf { get { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = Math.Abs(l.z) < 1e-6f ? (l.z < 0f ? -1e-6f : 1e-6f) : l.z;
            float th = TanHalf;
            return new Vector3(0.5f + 0.5f * l.x / (z * th * aspect), 0.5f + 0.5f * l.y / (z * th), l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float z = position.z;
            float th = TanHalf;
            Vector3 l = new Vector3((position.x - 0.5f) * 2f * z * th * aspect, (position.y - 0.5f) * 2f * z * th, z);
            return t.position + t.rotation * l;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
    }

    // ---------------- rendering ----------------
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>The renderer's material (a blank one is made if none was set).</summary>
        public Material material
        {
            // Unity clones the shared material into a per-renderer instance on first access; this
            // returns the stored material itself, or a new Standard one if none was set, with no
            // copying.
            get { if (m_Material == null) m_Material = new Material(Shader.Find("Standard")); return m_Material; }
        }

        /// <summary>
        /// A zero-size box at the transform's position, where Unity gives the world bounds of the
        /// rendered geometry.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class Material : Object
    {
        Dictionary<int, object> m_Props = new Dictionary<int, object>();
        Shader m_Shader;

        Material() { }
        public Material(Shader shader) { m_Shader = shader; m_Name = shader != null ? shader.name : ""; }

        internal override void AfterShallowCopy() { m_Props = new Dictionary<int, object>(m_Props); }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        T Get<T>(int id, T def) { object v; return m_Props.TryGetValue(id, out v) && v is T ? (T)v : def; }

        public void SetFloat(string name, float value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { m_Props[nameID] = value; }
        public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }
        public void SetColor(string name, Color value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetTexture(string name, Texture value) { m_Props[Shader.PropertyToID(name)] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[Shader.PropertyToID(name + "_Offset")] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(Shader.PropertyToID(name + "_Offset"), Vector2.zero); }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        Shader() { }

        /// <summary>A Shader with that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            // Unity returns null for a shader it cannot find; here any non-null name gives a
            // shader.
            if (!shaders.TryGetValue(name, out s) || s == null) shaders[name] = s = new Shader { m_Name = name };
            return s;
        }

        /// <summary>A stable id per property name.</summary>
        public static int PropertyToID(string name)
        {
            int id;
            lock (ids) { if (!ids.TryGetValue(name ?? "", out id)) ids[name ?? ""] = id = ids.Count + 1; }
            return id;
        }

        public bool isSupported { get { return true; } }
        public static void SetGlobalColor(string name, Color value) { }
    }

    public class Texture : Object
    {
        internal int m_Width = 4, m_Height = 4;

        protected Texture() { }
        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0, ARGB1555 = 6, Default = 7,
    }

    public class RenderTexture : Texture
    {
        RenderTexture() { m_Width = 256; m_Height = 256; }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width; m_Height = height; this.format = format;
        }

        public RenderTextureFormat format { get; set; }
        public bool isPowerOfTwo { get; set; }
        public bool useMipMap { get; set; }
        /// <summary>
        /// Always false, and Release does nothing, unlike Unity, where a render texture reports
        /// true once it has been created.
        /// </summary>
        public bool IsCreated() { return false; }
        public void Release() { }
    }

    public class Graphics
    {
        /// <summary>
        /// Both Blit overloads do nothing: no pixels reach dest, unlike Unity.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }

    // ---------------- animation ----------------
    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController() { }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>Empty.</summary>
        public AnimationClipPair[] clips { get { return new AnimationClipPair[0]; } }
    }

    public class AnimationClipPair
    {
        public AnimationClip originalClip;
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Never set, so it is always 0, where Unity gives the clip's duration; AddEvent also drops
        /// the event.
        /// </summary>
        public float length { get; }
        public void AddEvent(AnimationEvent evt) { }
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Keys added with AddKey; Evaluate interpolates linearly and clamps at the ends (0 with no keys).</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) AddKey(k); }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            // Straight-line interpolation between neighbouring keys, unlike Unity, which follows
            // each key's tangents, so values between keys differ; keys 0→0 and 2→4 give 2 at time
            // 1.
            for (int i = 1; i < n; i++)
            {
                Keyframe a = m_Keys[i - 1], b = m_Keys[i];
                if (time <= b.time) return a.value + (b.value - a.value) * ((time - a.time) / (b.time - a.time));
            }
            return m_Keys[n - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void Play(string stateName) { }
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation) { return true; }
    }

    // ---------------- audio ----------------
    /// <summary>isPlaying is true from Play until Stop (nothing is actually played).</summary>
    public class AudioSource : Behaviour
    {
        bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }

    // ---------------- particles ----------------
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    // ---------------- physics ----------------
    public enum ForceMode { Impulse = 1 }

    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        Vector3 m_Velocity, m_AngularVelocity;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        /// <summary>An impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic) return;
            // The mode is not read, so every call acts as an impulse; a mass of zero or less
            // counts as 1, so force (2,0,0) on mass 0 adds (2,0,0) to the velocity.
            m_Velocity += force / (m_Mass > 0f ? m_Mass : 1f);
        }

        /// <summary>Moves the transform to the position (the direct effect of MovePosition).</summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
    }

    /// <summary>Contact information passed to OnCollisionEnter (see StandIn.NewCollision).</summary>
    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
    }

    public class Physics
    {
        /// <summary>
        /// Read-only here, whereas Unity lets scripts set Physics.gravity.
        /// </summary>
        public static Vector3 gravity { get; } = new Vector3(0f, -9.81f, 0f);
    }
}
