// Stand-in for Unity's rendering, animation and physics components: values only (Renderer, SpriteRenderer, Animator, ParticleSystem, Collider2D, Rigidbody2D, Physics2D ...).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's renderer, light, animation, 2D physics and particle types by storing the
    /// values set on them, and nothing is drawn or simulated. Bounds come from the transform's
    /// position and scale, and physics queries test those axis-aligned boxes. The animator records
    /// parameters and the last state played against Time.s_Time, and the particle system only
    /// tracks play, pause and stop times.
    /// </summary>
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public partial class Renderer : Component
    {
        Material m_Material;
        // The slots after the first, when the renderer has more than one.
        [SerializeField] Material[] m_MoreMaterials = new Material[0];
        public bool enabled { get; set; } = true;
        /// <summary>
        /// True whenever the renderer is enabled and active, unlike Unity, where it depends on
        /// whether any camera sees it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// The material getter and sharedMaterial return the same object, unlike Unity, where
        /// reading material makes a per-renderer copy of the shared material.
        /// </summary>
        public Material material { get => m_Material ??= new Material((Shader)null); set => m_Material = value; }
        public Material sharedMaterial { get => material; set => m_Material = value; }
        public Material[] materials { get => new[] { material }.Concat(m_MoreMaterials).ToArray(); set { m_Material = value?.FirstOrDefault(); m_MoreMaterials = value?.Skip(1).ToArray() ?? new Material[0]; } }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        /// <summary>
        /// A box at the transform's position sized by lossyScale, not by the sprite or mesh, unlike
        /// Unity's rendered bounds.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public partial class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get => mesh; set => mesh = value; } }
    public partial class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
        public float startWidth { get; set; } = 1; public float endWidth { get; set; } = 1; public float widthMultiplier { get; set; } = 1;
        public Color startColor { get; set; } = Color.white; public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true; public bool loop { get; set; }
        public void SetPosition(int index, Vector3 p) => m_Positions[index] = p;
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] p) { m_Positions = (Vector3[])p.Clone(); }
        public int GetPositions(Vector3[] p) { Array.Copy(m_Positions, p, Math.Min(p.Length, m_Positions.Length)); return m_Positions.Length; }
    }
    public partial class TrailRenderer : Renderer { public float time { get; set; } = 5; public void Clear() { } }

    public enum LightType { Spot, Directional, Point, Area }
    public partial class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1; public float range { get; set; } = 10; public LightType type { get; set; } }

    public partial struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash;
        /// <summary>
        /// Always false, unlike Unity, which compares the state's tag.
        /// </summary>
        public bool IsTag(string tag) => false;
    }
    public partial class RuntimeAnimatorController : Object { public AnimationClip[] animationClips => new AnimationClip[0]; }
    public partial class AnimatorOverrideController : RuntimeAnimatorController { public AnimatorOverrideController() { } public AnimatorOverrideController(RuntimeAnimatorController c) { } }
    public partial class AnimationClip : Object { public float length { get; set; } = 1f; public bool legacy { get; set; } public float frameRate { get; set; } = 60; public WrapMode wrapMode { get; set; } }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    /// <summary>An animator without clips: it keeps its parameters and the state asked for by Play.</summary>
    public partial class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        readonly HashSet<int> m_Triggers = new HashSet<int>();
        int m_State; double m_StateStart;
        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (var c in name ?? "") h = (h ^ c) * 16777619; return h; } }
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool isInitialized => true;
        public bool hasBoundPlayables => runtimeAnimatorController != null;
        public int layerCount => 1;
        public void SetBool(string name, bool v) => m_Params[StringToHash(name)] = v;
        public void SetBool(int id, bool v) => m_Params[id] = v;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_Params.TryGetValue(id, out var v) && v is bool b && b;
        public void SetFloat(string name, float v) => m_Params[StringToHash(name)] = v;
        public void SetFloat(int id, float v) => m_Params[id] = v;
        public void SetFloat(string name, float v, float dampTime, float deltaTime) => SetFloat(name, v);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => m_Params.TryGetValue(id, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int v) => m_Params[StringToHash(name)] = v;
        public void SetInteger(int id, int v) => m_Params[id] = v;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => m_Params.TryGetValue(id, out var v) && v is int i ? i : 0;
        /// <summary>
        /// Triggers stay set until ResetTrigger or Rebind, since no transitions run to consume them
        /// as Unity's do.
        /// </summary>
        public void SetTrigger(string name) => m_Triggers.Add(StringToHash(name));
        public void SetTrigger(int id) => m_Triggers.Add(id);
        public void ResetTrigger(string name) => m_Triggers.Remove(StringToHash(name));
        public void ResetTrigger(int id) => m_Triggers.Remove(id);
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => Play(StringToHash(stateName), layer, normalizedTime);
        /// <summary>
        /// The layer and normalizedTime arguments are ignored, and the state starts at the current
        /// Time.s_Time.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { m_State = stateNameHash; m_StateStart = Time.s_Time; }
        /// <summary>
        /// Switches state at once, ignoring transitionDuration, unlike Unity's blend.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => Play(stateName, layer);
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer = -1) => Play(stateName, layer);
        /// <summary>
        /// normalizedTime keeps growing past 1 and never loops, and length is always 1; for
        /// example, 2.5 seconds after Play at speed 2 it reads 5.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { shortNameHash = m_State, fullPathHash = m_State, length = 1f, speed = speed, normalizedTime = (float)((Time.s_Time - m_StateStart) * speed) };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public bool IsInTransition(int layerIndex) => false;
        public void Rebind() { m_Params.Clear(); m_Triggers.Clear(); }
        public void Update(float deltaTime) { }
        public bool HasState(int layerIndex, int stateID) => true;
        public int GetLayerIndex(string layerName) => 0;
        public void SetLayerWeight(int layerIndex, float weight) { }
    }
    public partial class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = clip != null; return isPlaying; }
        public bool Play(string animation) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
        public bool IsPlaying(string name) => isPlaying;
    }
    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public partial class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        /// <summary>
        /// A box at the transform's position plus offset, sized by lossyScale, instead of the
        /// collider's shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, transform.lossyScale);
        public bool OverlapPoint(Vector2 p) { var b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
    }
    public partial class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.Scale(size, transform.lossyScale));
    }
    public partial class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.one * radius * 2 * transform.lossyScale.x);
    }
    public partial class EdgeCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; }
    public partial class PolygonCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; }
    public partial class Collider : Component { public bool enabled { get; set; } = true; public bool isTrigger { get; set; } }
    public partial class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float a) => rotation = a;
        /// <summary>
        /// Velocity changes at once by force ÷ mass × fixedDeltaTime, with mass floored at 0.0001,
        /// while Unity applies forces during the next physics step; for example, force (10, 0),
        /// mass 2 and fixedDeltaTime 0.02 add (0.1, 0).
        /// </summary>
        public void AddForce(Vector2 f) => velocity += f / Math.Max(0.0001f, mass) * Time.fixedDeltaTime;
        public void AddForce(Vector2 f, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += f / Math.Max(0.0001f, mass); else AddForce(f); }
    }
    public enum ForceMode2D { Force, Impulse }
    public partial class Collision2D
    {
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public Vector2 relativeVelocity { get; set; }
    }
    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
    /// <summary>Overlap queries over the scene's 2D colliders' bounds (the step that moves bodies is in Core/Physics2DStep.cs).</summary>
    public static partial class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        static IEnumerable<Collider2D> All() => Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled);
        public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b)
        {
            var min = Vector2.Min(a, b); var max = Vector2.Max(a, b);
            return All().Where(c => { var bb = c.bounds; return bb.max.x >= min.x && bb.min.x <= max.x && bb.max.y >= min.y && bb.min.y <= max.y; }).ToArray();
        }
        public static Collider2D OverlapPoint(Vector2 p) => All().FirstOrDefault(c => c.OverlapPoint(p));
        public static Collider2D[] OverlapPointAll(Vector2 p) => All().Where(c => c.OverlapPoint(p)).ToArray();
        /// <summary>
        /// Tests a square of side 2r around the point against bounds, so colliders near the
        /// square's corners match too, unlike Unity's circle test.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 p, float r) => OverlapAreaAll(p - Vector2.one * r, p + Vector2.one * r).FirstOrDefault();
        /// <summary>
        /// Raycasts always give an empty hit, which converts to false, unlike Unity, which casts
        /// against colliders.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => default;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
    }
    public partial struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    /// <summary>Particles are not simulated: the system keeps its settings and whether it plays.</summary>
    public partial class ParticleSystem : Component
    {
        public partial struct MinMaxCurve
        {
            public float constant { get; set; } public float constantMin { get; set; } public float constantMax { get; set; }
            public ParticleSystemCurveMode mode { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; constantMin = constantMax = constant; mode = ParticleSystemCurveMode.Constant; }
            public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; mode = ParticleSystemCurveMode.TwoConstants; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
            public float Evaluate(float time) => constant;
        }
        public partial struct MinMaxGradient
        {
            public Color color { get; set; } public Gradient gradient { get; set; }
            public MinMaxGradient(Color c) { color = c; gradient = null; }
            public MinMaxGradient(Gradient g) { color = Color.white; gradient = g; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
            public static implicit operator MinMaxGradient(Gradient g) => new MinMaxGradient(g);
        }
        public partial class Settings { public float duration = 5, startLifetime = 5, startSpeed = 5, startSize = 1, simulationSpeed = 1, gravityModifier; public bool loop = true, playOnAwake = true; public Color startColor = Color.white; public int maxParticles = 1000; public float rateOverTime = 10; public bool emission = true; public Gradient colorOverLifetime; public bool colorOverLifetimeEnabled; }
        internal readonly Settings m_S = new Settings();
        public partial struct MainModule
        {
            internal Settings s;
            public float duration { get => s.duration; set => s.duration = value; }
            public bool loop { get => s.loop; set => s.loop = value; }
            public bool playOnAwake { get => s.playOnAwake; set => s.playOnAwake = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value.constant; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value.constant; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value.constant; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value.color; }
            public float simulationSpeed { get => s.simulationSpeed; set => s.simulationSpeed = value; }
            public MinMaxCurve gravityModifier { get => s.gravityModifier; set => s.gravityModifier = value.constant; }
            public int maxParticles { get => s.maxParticles; set => s.maxParticles = value; }
        }
        public partial struct EmissionModule
        {
            internal Settings s;
            public bool enabled { get => s.emission; set => s.emission = value; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value.constant; }
            public float rateOverTimeMultiplier { get => s.rateOverTime; set => s.rateOverTime = value; }
            public void SetBursts(Burst[] bursts) { }
        }
        public partial struct ColorOverLifetimeModule
        {
            internal Settings s;
            public bool enabled { get => s.colorOverLifetimeEnabled; set => s.colorOverLifetimeEnabled = value; }
            public MinMaxGradient color { get => new MinMaxGradient(s.colorOverLifetime); set => s.colorOverLifetime = value.gradient; }
        }
        public partial struct Burst { public Burst(float time, short count) { this.time = time; this.count = count; } public float time; public MinMaxCurve count; }
        public partial struct Particle { public Vector3 position { get; set; } public Vector3 velocity { get; set; } public float remainingLifetime { get; set; } public float startLifetime { get; set; } public Color32 startColor { get; set; } public float startSize { get; set; } }
        public MainModule main => new MainModule { s = m_S };
        public EmissionModule emission => new EmissionModule { s = m_S };
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { s = m_S };
        bool m_Playing, m_Paused; double m_Start;
        /// <summary>
        /// A non-looping system stops counting as playing after duration + startLifetime seconds
        /// from Play; with the defaults 5 + 5, it is false 10 seconds after Play.
        /// </summary>
        public bool isPlaying => m_Playing && !m_Paused && (m_S.loop || Time.s_Time - m_Start < m_S.duration + m_S.startLifetime);
        public bool isStopped => !m_Playing;
        public bool isPaused => m_Paused;
        public bool isEmitting => isPlaying;
        /// <summary>
        /// Reports 1 while playing and 0 otherwise, unlike Unity, which counts live particles.
        /// </summary>
        public int particleCount => isPlaying ? 1 : 0;
        public float time { get => (float)(Time.s_Time - m_Start); set => m_Start = Time.s_Time - value; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_Playing = true; m_Paused = false; m_Start = Time.s_Time; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_Playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior b) => Stop(withChildren);
        public void Pause() => m_Paused = true;
        /// <summary>
        /// Ignores withChildren and pauses only this system.
        /// </summary>
        public void Pause(bool withChildren) => m_Paused = true;
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public int GetParticles(Particle[] particles) => 0;
        public void SetParticles(Particle[] particles, int size) { }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;
    }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public partial class ParticleSystemRenderer : Renderer { }

    /// <summary>No bundles exist on this machine: loads give null.</summary>

    public static partial class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawCube(Vector3 c, Vector3 s) { }
        public static void DrawSphere(Vector3 c, float r) { }
    }
    public static partial class Handheld { public static void Vibrate() { } }
}
