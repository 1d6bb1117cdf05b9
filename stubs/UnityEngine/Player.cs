// Stand-in of the Unity engine (UnityEngine): the player loop, the scene's object registry, coroutines, Time and Input, written for this project's build on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();

        public static void Add(GameObject g) => objects.Add(g);
        public static void Remove(GameObject g) => objects.Remove(g);
        public static void Live(Behaviour b) { if (!behaviours.Contains(b)) behaviours.Add(b); }
        public static IEnumerable<GameObject> AllGameObjects() => objects.Where(g => !g.destroyed).ToArray();
        public static IEnumerable<GameObject> Roots() => AllGameObjects().Where(g => g.transform.parent == null);
        public static int RootIndex(GameObject g) => Roots().ToList().IndexOf(g);

        public static IEnumerable<Object> AllObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject) || type.IsAssignableFrom(typeof(GameObject)) && type != typeof(Object))
                return AllGameObjects().Where(g => includeInactive || g.activeInHierarchy);
            return AllGameObjects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>();
        }

        /// The objects found, in an array of the type asked for, as Unity gives them (so `as T[]` works).
        public static Object[] Typed(Type type, bool includeInactive)
        {
            var found = AllObjects(type, includeInactive).ToArray();
            var typed = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return typed;
        }

        public static void Clear()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent == null) g.DestroyNow();
            objects.Clear();
            behaviours.Clear();
        }
    }

    public static partial class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();

        /// <summary>
        /// Only scene objects that have not been destroyed are searched here, so prefabs made by
        /// MakePrefab and other assets are never returned, unlike Unity, which also returns loaded
        /// assets.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type) => World.Typed(type, true);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Nothing in this player loop runs a fixed-update or physics step, so a coroutine that yields
    /// this resumes at the next frame's ordinary coroutine pass, unlike Unity, which resumes it
    /// after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        protected internal virtual bool Done => true;
        public bool isDone => Done;
        /// <summary>
        /// Only 0 or 1 here, unlike Unity, which reports intermediate progress while the operation
        /// runs.
        /// </summary>
        public virtual float progress => isDone ? 1f : 0f;
        /// <summary>
        /// Nothing shown reads this, so setting it false does not hold back completion, unlike
        /// Unity, which stops a scene load at 0.9 until it is true.
        /// </summary>
        public bool allowSceneActivation = true;
        public int priority;
        /// <summary>
        /// Removing a handler does nothing in this stub, unlike Unity, which takes it off the
        /// event, so a handler added while the operation is pending still runs when it completes.
        /// </summary>
        public event Action<AsyncOperation> completed { add { if (isDone) value(this); else StandIn.Player.WhenDone(this, value); } remove { } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal string methodName;
        object waitingOn;
        float resumeAt;
        internal bool done;
        internal bool atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        bool Waiting()
        {
            switch (waitingOn)
            {
                case null: return false;
                case WaitForSeconds _: return Time.time < resumeAt;
                case Coroutine c: return !c.done;
                case AsyncOperation a: return !a.isDone;
                case CustomYieldInstruction y: return y.keepWaiting;
                default: return false;
            }
        }

        internal void Tick(bool endOfFrame)
        {
            if (done || endOfFrame != atEndOfFrame) return;
            if (Waiting()) return;
            Step();
        }

        internal void Step()
        {
            waitingOn = null;
            atEndOfFrame = false;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitingOn = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (y is WaitForEndOfFrame) atEndOfFrame = true;
                if (y is CustomYieldInstruction c && !c.keepWaiting) continue;
                if (y is Coroutine finished && finished.done) continue; // as Unity: a finished coroutine does not cost a frame
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Equals deltaTime here, unlike Unity, which smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Follows time frame by frame here, unlike Unity, which advances fixedTime in
        /// fixedDeltaTime steps.
        /// </summary>
        public static float fixedTime => time;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Advances by the player's fixed frame step rather than by wall-clock time as in Unity, so
        /// WaitForSecondsRealtime counts frames, not real seconds.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// Equals time and is never reset on a scene load, unlike Unity.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        /// <summary>
        /// Frame never reads this, so deltaTime is not clamped to it, unlike Unity.
        /// </summary>
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static string inputString { get; internal set; } = "";
        internal static string inputNext = "";
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static bool multiTouchEnabled { get; set; }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Unknown;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        public static Touch[] touches => new Touch[0];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// Always false, unlike Unity, which reads the buttons set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string name) => false;
        public static bool GetButtonDown(string name) => false;
        public static bool GetButtonUp(string name) => false;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis never set through SetAxis gives 0 here, unlike Unity, which raises an error for
        /// an axis that is not set up.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        /// <summary>
        /// The same value as GetAxis here, unlike Unity, where GetAxis is smoothed and GetAxisRaw
        /// is not.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);

        static KeyCode Parse(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true);

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var k in pressNext) if (held.Add(k)) down.Add(k);
            foreach (var k in releaseNext) if (held.Remove(k)) up.Add(k);
            pressNext.Clear();
            releaseNext.Clear();
            inputString = inputNext;
            inputNext = "";
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}

namespace UnityEngine.StandIn
{
    /// The stand-in's player loop: one call runs one frame and advances Time by a fixed step.
    public static class Player
    {
        public static float FrameTime = 1f / 60f;
        public static TimeSpan OutsideWorkTimeout = TimeSpan.FromSeconds(30);
        public static bool QuitRequested;

        static readonly List<Task> outside = new List<Task>();
        static readonly List<(Object target, float t)> destroyQueue = new List<(Object, float)>();
        static readonly List<(AsyncOperation op, Action<AsyncOperation> action)> doneWatch = new List<(AsyncOperation, Action<AsyncOperation>)>();

        class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }
        static readonly List<Invocation> invokes = new List<Invocation>();

        /// Registers outside work (a web request): the next frame waits for it to finish.
        public static void Track(Task task) { lock (outside) outside.Add(task); }

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));
        internal static void WhenDone(AsyncOperation op, Action<AsyncOperation> action) => doneWatch.Add((op, action));

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            invokes.Any(i => i.target == (object)target && (method == null || i.method == method));

        /// Keys and mouse for the next frame, as the user's hand would give them.
        public static void PressKey(KeyCode key) { Input.pressNext.Add(key); Input.releaseNext.Remove(key); }
        public static void ReleaseKey(KeyCode key) { Input.releaseNext.Add(key); Input.pressNext.Remove(key); }
        public static void TypeText(string text) => Input.inputNext += text;
        public static void SetAxis(string name, float value) => Input.axes[name] = value;

        public static void Frame()
        {
            WaitOutsideWork();
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();

            foreach (var b in LiveBehaviours())
                if (!b.started && b.live && !b.destroyed)
                {
                    b.started = true;
                    Messages.Call(b, "Start", null);
                }
            foreach (var b in LiveBehaviours()) if (b.live && b.started) Messages.Call(b, "Update", null);
            RunInvokes();
            foreach (var mb in LiveBehaviours().OfType<MonoBehaviour>().ToArray())
                foreach (var c in mb.coroutines.ToArray()) c.Tick(false);
            foreach (var b in LiveBehaviours()) if (b.live && b.started) Messages.Call(b, "LateUpdate", null);
            foreach (var mb in World.behaviours.OfType<MonoBehaviour>().ToArray())
                foreach (var c in mb.coroutines.ToArray()) c.Tick(true);
            foreach (var w in doneWatch.ToArray())
                if (w.op.isDone) { doneWatch.Remove(w); w.action(w.op); }
            foreach (var d in destroyQueue.ToArray())
                if (d.t <= Time.time) { destroyQueue.Remove(d); if (!Object.IsNull(d.target)) d.target.DestroyNow(); }
            World.behaviours.RemoveAll(b => b.destroyed);
        }

        static Behaviour[] LiveBehaviours() => World.behaviours.Where(b => b.live && !b.destroyed).ToArray();

        static void RunInvokes()
        {
            foreach (var i in invokes.OrderBy(x => x.at).ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (Object.IsNull(i.target)) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (i.target.isActiveAndEnabled || i.repeat <= 0) Messages.Call(i.target, i.method, null);
            }
        }

        static void WaitOutsideWork()
        {
            Task[] pending;
            lock (outside) { pending = outside.ToArray(); outside.Clear(); }
            if (pending.Length > 0)
                try { Task.WaitAll(pending, OutsideWorkTimeout); } catch (AggregateException) { }
        }

        /// Takes an object out of the scene and makes it an asset (a prefab): its scripts don't run, Find doesn't see it,
        /// and Instantiate gives live copies. Components added afterwards stay asleep as on a prefab.
        public static GameObject MakePrefab(GameObject g)
        {
            foreach (var b in g.GetComponentsInChildren<Behaviour>(true)) if (b.live) { b.live = false; Messages.Call(b, "OnDisable", null); }
            g.isAsset = true;
            foreach (var t in g.GetComponentsInChildren<Transform>(true)) World.Remove(t.gameObject);
            return g;
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// Runs frames until the condition holds or maxFrames have run; says whether it holds.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Frame();
            return condition();
        }

        /// Runs frames until the given seconds of loop time have passed.
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-5f) Frame();
        }

        /// Empties the scene and resets time and input: a new start for the next run.
        public static void Reset()
        {
            World.Clear();
            Resources.StandInClear();
            destroyQueue.Clear();
            invokes.Clear();
            doneWatch.Clear();
            lock (outside) outside.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.pressNext.Clear(); Input.releaseNext.Clear();
            Input.mousePosition = Vector3.zero;
            QuitRequested = false;
            Application.isQuitting = false;
        }
    }
}
