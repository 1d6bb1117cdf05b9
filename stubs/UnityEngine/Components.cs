// Stand-in of the Unity engine (UnityEngine): built-in components (camera, colliders, renderers, animation, audio) as plain holders, layers, scenes and IMGUI, written for this project's build on .NET. Nothing renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives the built-in components as plain holders of their settings, and moves what does change
    /// in Update by Time.deltaTime rather than through a renderer, physics or audio system. Camera
    /// builds its own view and projection matrices from its fields and chains them for its point
    /// and ray conversions. Animation advances its enabled states each Update and has
    /// AnimationClip.Sample write curve values onto transforms, or onto float members by
    /// reflection. AudioSource only counts time against its clip's length. Layers are named at run
    /// time, and SceneManager keeps one named scene.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;
        public bool allowHDR, allowMSAA;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.enabled);
        /// <summary>
        /// Unity gives the camera rendering at that moment, and null outside rendering; this stub
        /// always gives main.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        public static int allCamerasCount => allCameras.Length;

        public Rect pixelRect
        {
            get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
            set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
        }

        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect { get => aspectValue > 0 ? aspectValue : pixelRect.height == 0 ? 1 : pixelRect.width / pixelRect.height; set => aspectValue = value; }
        float aspectValue;
        public void ResetAspect() => aspectValue = 0;

        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix;

        public Matrix4x4 projectionMatrix
        {
            get
            {
                float n = nearClipPlane, f = farClipPlane;
                var m = Matrix4x4.zero;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    m.m00 = 1 / w; m.m11 = 1 / h; m.m22 = -2 / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1;
                }
                else
                {
                    float t = 1 / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
                    m.m00 = t / aspect; m.m11 = t; m.m22 = -(f + n) / (f - n); m.m23 = -2 * f * n / (f - n); m.m32 = -1;
                }
                return m;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = worldToCameraMatrix.MultiplyPoint3x4(p);
            var c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1);
            float w = c.w == 0 ? 1 : c.w;
            return new Vector3((c.x / w + 1) / 2, (c.y / w + 1) / 2, -v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            var inv = (projectionMatrix * worldToCameraMatrix).inverse;
            float z = p.z;
            Vector3 ndcNear = new Vector3(p.x * 2 - 1, p.y * 2 - 1, -1), ndcFar = new Vector3(p.x * 2 - 1, p.y * 2 - 1, 1);
            var a = inv.MultiplyPoint(ndcNear);
            var b = inv.MultiplyPoint(ndcFar);
            var dir = b - a;
            var fwd = transform.forward;
            float da = Vector3.Dot(a - transform.position, fwd), db = Vector3.Dot(b - transform.position, fwd);
            float t = db == da ? 0 : (z - da) / (db - da);
            return a + dir * t;
        }

        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 ViewportToScreenPoint(Vector3 p) { var r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));

        public Ray ViewportPointToRay(Vector3 p)
        {
            var near = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            var far = ViewportToWorldPoint(new Vector3(p.x, p.y, farClipPlane));
            return new Ray(near, (far - near).normalized);
        }

        /// <summary>
        /// Empty here: Unity renders the camera when this is called, while this stub draws nothing.
        /// </summary>
        public void Render() { }
        public void ResetProjectionMatrix() { }
    }

    public partial class Collider : Component
    {
        public bool enabled = true, isTrigger;
        /// <summary>
        /// A zero-size box at the transform's position, unlike Unity, where it encloses the
        /// collider's shape in world space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }
    public class Collider2D : Behaviour { public bool isTrigger; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one, offset; }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material materialValue;
        /// As in Unity, reading the material gives this renderer its own copy (of a default material if none is set).
        public Material material
        {
            get => materialValue ?? (materialValue = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Standard")));
            set => materialValue = value;
        }
        /// <summary>
        /// Plain arrays not tied to material or sharedMaterial, unlike Unity, where reading
        /// materials gives instanced copies of the shared ones.
        /// </summary>
        public Material[] materials = new Material[0], sharedMaterials = new Material[0];
        public int sortingOrder;
        /// <summary>
        /// As for Collider, a zero-size box at the transform's position rather than the renderer's
        /// world bounds.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>
        /// Only checks enabled and active here, unlike Unity, where it is true only while some
        /// camera renders the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    /// <summary>
    /// Two independent fields: unlike Unity, reading mesh makes no copy of sharedMesh.
    /// </summary>
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public class Rigidbody : Component { public bool isKinematic, useGravity = true; public Vector3 velocity; }

    public enum LightType { Spot, Directional, Point, Area }
    public class Light : Behaviour { public LightType type = LightType.Directional; public Color color = Color.white; public float intensity = 1; }

    public partial class AnimationClip : Object
    {
        public float length = 1f, frameRate = 60f;
        public WrapMode wrapMode;
        public bool legacy = true;
        internal readonly List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();

        /// A legacy clip's curve: a Transform's localPosition/localScale/localEulerAngles axis ("localScale.x",
        /// also "m_LocalScale.x") or a float field or property of a component, on the object at the relative path.
        /// The clip's length becomes its last key's time.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(c => c.path == (relativePath ?? "") && c.type == type && c.property == propertyName);
            if (curve != null) curves.Add((relativePath ?? "", type, propertyName, curve));
            length = curves.Count == 0 ? 0f : curves.Max(c => c.curve.length == 0 ? 0f : c.curve[c.curve.length - 1].time);
        }

        public void ClearCurves() { curves.Clear(); length = 0f; }

        internal void Sample(GameObject root, float t)
        {
            foreach (var (path, type, property, curve) in curves)
            {
                var target = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
                if (target == null) continue;
                float v = curve.Evaluate(t);
                string prop = property.StartsWith("m_") ? char.ToLowerInvariant(property[2]) + property.Substring(3) : property;
                int dot = prop.LastIndexOf('.');
                if (type == typeof(Transform) && dot > 0)
                {
                    string name = prop.Substring(0, dot);
                    int axis = "xyz".IndexOf(prop[dot + 1]);
                    if (axis < 0) continue;
                    Vector3 vec = name == "localPosition" ? target.localPosition : name == "localScale" ? target.localScale
                        : name.StartsWith("localEulerAngles") ? target.localEulerAngles : new Vector3(float.NaN, 0, 0);
                    if (float.IsNaN(vec.x)) continue;
                    vec[axis] = v;
                    if (name == "localPosition") target.localPosition = vec;
                    else if (name == "localScale") target.localScale = vec;
                    else target.localEulerAngles = vec;
                    continue;
                }
                var comp = target.GetComponent(type);
                if (comp == null) continue;
                const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
                var field = type.GetField(property, all);
                if (field != null && field.FieldType == typeof(float)) field.SetValue(comp, v);
                else type.GetProperty(property, all)?.SetValue(comp, v);
            }
        }
    }

    public partial class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1f, weight = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length => clip != null ? clip.length : 0f;
        public float normalizedTime { get => length == 0 ? 0 : time / length; set => time = value * length; }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// Legacy animation: plays its clips by name on the loop's time; nothing is animated.
    public partial class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        AnimationState State(string name)
        {
            if (name == null) return null;
            if (!states.TryGetValue(name, out var s))
            {
                var c = clips.FirstOrDefault(x => x != null && x.name == name) ?? (clip != null && clip.name == name ? clip : null);
                if (c == null) return null;
                states[name] = s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode };
            }
            return s;
        }

        public AnimationState this[string name] => State(name);
        public int GetClipCount() => clips.Count;
        public AnimationClip GetClip(string name) => State(name)?.clip;
        public IEnumerator GetEnumerator() { foreach (var c in clips) yield return State(c.name); }

        public void AddClip(AnimationClip c, string newName)
        {
            c.name = newName;
            clips.Add(c);
        }

        public void RemoveClip(string name) { clips.RemoveAll(c => c.name == name); states.Remove(name); }

        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool IsPlaying(string name) => State(name)?.enabled == true;

        public bool Play() => Play(clip != null ? clip.name : null);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation, PlayMode mode) => Play(animation);

        public bool Play(string animation)
        {
            var s = State(animation);
            if (s == null) return false;
            foreach (var o in states.Values) o.enabled = false;
            // A state plays on from the time set on it (0 once stopped), as Method.PlayLastFrameAnimation relies on.
            s.enabled = true;
            return true;
        }

        /// <summary>
        /// The fade length is ignored and the clip starts at once, unlike Unity, which blends over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
        public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = State(name); if (s != null) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (var s in states.Values) s.time = 0; }
        /// <summary>
        /// Empty in this stub; Unity applies the current states to the object when called.
        /// </summary>
        public void Sample() { }

        void Update()
        {
            foreach (var s in states.Values.Where(x => x.enabled).ToArray())
            {
                s.time += Time.deltaTime * s.speed;
                var mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                bool ends = s.time >= s.length && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever;
                float t = s.length <= 0 ? 0 : mode == WrapMode.Loop ? s.time % s.length : Mathf.Min(s.time, s.length);
                s.clip?.Sample(gameObject, t);
                if (ends)
                {
                    s.enabled = false;
                    s.time = 0;
                }
            }
        }
    }

    public partial class Animator : Behaviour
    {
        public float speed = 1f;
        public string CurrentState { get; private set; }
        /// <summary>
        /// Only the state name is recorded, and the parameter setters below drop their values,
        /// unlike Unity's controller, which animates.
        /// </summary>
        public void Play(string stateName) => CurrentState = stateName;
        public void Play(string stateName, int layer) => CurrentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => CurrentState = stateName;
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void SetFloat(string name, float value) { }
        public void SetInteger(string name, int value) { }
    }

    /// Audio is a device: the source keeps its play state and time on the loop; the clip's length ends it.
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, panStereo, spatialBlend, minDistance = 1f, maxDistance = 500f;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause, bypassEffects;
        public int priority = 128;
        public float time;
        bool playing, paused;
        public bool isPlaying => playing && !paused;

        void Awake() { }
        void Start() { if (playOnAwake && clip != null && !playing) Play(); }

        // A playing source restarts; a stopped or paused one plays on from its time (0 after Stop, or as set).
        public void Play() { if (isPlaying) time = 0; playing = true; paused = false; }
        /// <summary>
        /// The delay is ignored and the source starts at once, unlike Unity.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        /// <summary>
        /// Does nothing here, where Unity plays the clip once alongside whatever the source is
        /// playing.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;
        public void Stop() { playing = paused = false; time = 0; }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime * Mathf.Abs(pitch);
            float length = clip != null ? clip.length : 0f;
            if (time >= length)
            {
                if (loop && length > 0) time %= length;
                else Stop();
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// Layers are named in the project's settings; the stand-in gives each new name the next free layer.
        public static int NameToLayer(string layerName)
        {
            lock (names)
            {
                int i = names.IndexOf(layerName);
                if (i >= 0) return i;
                if (names.Count >= 32 || string.IsNullOrEmpty(layerName)) return -1;
                names.Add(layerName);
                return names.Count - 1;
            }
        }

        public static string LayerToName(int layer) { lock (names) return layer >= 0 && layer < names.Count ? names[layer] ?? "" : ""; }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        /// <summary>
        /// Every raycast misses with a default hit, unlike Unity, which tests the scene's
        /// colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = default; return false; }
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public float scaleFactor = 1f, planeDistance = 100f;
        public bool overrideSorting, pixelPerfect;
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { var c = this; foreach (var p in GetComponentsInParent<Canvas>(true)) c = p; return c; } }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    /// IMGUI: OnGUI is never called here, so these keep values only.
    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public bool wordWrap, richText;
        public Font font;
        public GUIStyle() { }

        /// Nothing renders: a character is taken as half the font size wide (a full one for wide scripts).
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize > 0 ? fontSize : 13;
            var lines = (content.text ?? "").Split('\n');
            float width = 0;
            foreach (var line in lines)
            {
                float w = 0;
                foreach (var c in line) w += c > 0x2E80 ? size : size * 0.5f;
                width = Mathf.Max(width, w);
            }
            return new Vector2(width, size * 1.2f * lines.Length);
        }
        /// <summary>
        /// Copies only size, style and alignment; unlike Unity, normal, font, wordWrap and richText
        /// keep their defaults.
        /// </summary>
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; }
    }

    public class GUIContent
    {
        public string text, tooltip;
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    public class GUIStyleState { public Color textColor; public Texture2D background; }

    public static class GUI
    {
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static int depth;
        public static bool enabled = true;
        public static GUISkin skin = new GUISkin();
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static bool Button(Rect position, Texture image) => false;
        public static bool Toggle(Rect position, bool value, string text) => value;
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => value;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static string TextField(Rect position, string text) => text;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
    }

    public class GUISkin { public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(); }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static GUILayoutOption Height(float h) => new GUILayoutOption();
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
    }

    public sealed class GUILayoutOption { }

    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used = 12 }

    public class Event
    {
        public static Event current { get; set; }
        public EventType type;
        public KeyCode keyCode;
        public char character;
        public Vector2 mousePosition, delta;
        public int button, clickCount;
        public bool shift, control, alt, command;
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove;
        public void Use() => type = EventType.Used;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
        /// <summary>
        /// Always true here, and GetRootGameObjects gives whatever World.Roots yields rather than
        /// only this scene's roots.
        /// </summary>
        public bool isLoaded => true;
        public bool IsValid() => true;
        public string path => name;
        public GameObject[] GetRootGameObjects() => UnityEngine.World.Roots().ToArray();
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Main", buildIndex = 0 };
        /// <summary>
        /// Fixed at 1 in this stub, whatever has been loaded.
        /// </summary>
        public static int sceneCount => 1;
        public static Scene GetActiveScene() => active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// Scenes are not written here: loading one only names it and tells the listeners.
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The scene is only named "Scene" plus the index, and its buildIndex stays 0, unlike
        /// Unity.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => LoadScene("Scene" + sceneBuildIndex, LoadSceneMode.Single);

        /// <summary>
        /// Swaps the active scene and fires sceneLoaded at once, unlike Unity, which finishes a
        /// load on the next frame and keeps the scene's build index.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
    }
}
