// Stand-in for the Unity engine (UnityEngine): the player loop (lifecycle messages, coroutines, Invoke,
// deferred Destroy, scene loads), Time, Input, and StandIn, the one public non-Unity entry point for the
// host program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Non-Unity entry points: drive the player loop, reset between tests, feed the simulated device input,
    /// deliver physics-style messages, and observe exceptions, quit requests and scene loads.
    /// </summary>
    public static class StandIn
    {
        /// <summary>Unscaled duration of one simulated frame (1/30 s).</summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Every exception thrown by a callback the engine invoked (Awake, Start, Update, coroutine steps,
        /// Invoke targets, messages, ...). The loop logs and keeps them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// Scene-load hook. SceneManager.LoadScene(index) destroys every root object not marked DontDestroyOnLoad
        /// and then raises this event with the build index, so that the host builds that scene. It happens at the
        /// end of the current frame when LoadScene is called during the loop, otherwise at the start of the next
        /// RunFrames call.
        /// </summary>
        public static event Action<int> SceneLoading;

        static System.IO.TextWriter logOutput;
        static bool logOutputSet;

        /// <summary>Where Debug.Log/LogWarning/LogError and exception lines go: the current Console.Out unless
        /// set; null sends them nowhere.</summary>
        public static System.IO.TextWriter LogOutput
        {
            get { return logOutputSet ? logOutput : Console.Out; }
            set { logOutput = value; logOutputSet = true; }
        }

        /// <summary>Runs the player loop for the given number of frames of FrameTime each.</summary>
        public static void RunFrames(int frames)
        {
            if (Engine.inLoop) throw new InvalidOperationException("StandIn.RunFrames called from inside the player loop");
            if (Engine.pendingScene >= 0) Engine.LoadPendingScene();
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        /// <summary>Runs the loop for the given unscaled time (rounded up to whole frames).</summary>
        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-3));
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears the Resources cache, time,
        /// input, coroutines, invokes, queued scene loads, the random seed, QuitRequested and Exceptions.
        /// PlayerPrefs are kept.</summary>
        public static void Reset()
        {
            Engine.ResetAll();
            Exceptions.Clear();
            QuitRequested = false;
        }

        /// <summary>Delivers a message with one argument to every component of go that has a method of that
        /// name (as the physics engine would for OnCollisionEnter/OnTriggerEnter). Returns the number of
        /// receivers; nothing is delivered to an inactive or destroyed object.</summary>
        public static int Send(GameObject go, string method, object arg)
        {
            if (go == null || !go.activeInHierarchy) return 0;
            return Messages.Send(go, method, arg, true, SendMessageOptions.DontRequireReceiver, false);
        }

        /// <summary>A Collision describing a contact with 'other' (for Send(go, "OnCollisionEnter", ...)).</summary>
        public static Collision NewCollision(GameObject other)
        {
            return new Collision(other);
        }

        public static void KeyDown(KeyCode key) { Input.Queue(0, key, default(Vector3)); }
        public static void KeyUp(KeyCode key) { Input.Queue(1, key, default(Vector3)); }
        public static void MouseDown(Vector3 position) { Input.Queue(2, KeyCode.None, position); }
        public static void MouseMove(Vector3 position) { Input.Queue(3, KeyCode.None, position); }
        public static void MouseUp(Vector3 position) { Input.Queue(4, KeyCode.None, position); }

        /// <summary>Drops the in-memory PlayerPrefs and reads them again from the file that PLAYERPREFS_FILE
        /// names (as after a restart).</summary>
        public static void ReloadPlayerPrefs() { PlayerPrefs.Reload(); }

        /// <summary>Raised when a component added to a placeholder has had its fields filled, so that the host
        /// can shape the placeholder as the missing prefab is shaped.</summary>
        public static event Action<Component> PlaceholderFilled;

        internal static void RaisePlaceholderFilled(Component c)
        {
            var h = PlaceholderFilled;
            if (h != null) h(c);
        }

        internal static void RaiseSceneLoading(int index)
        {
            var h = SceneLoading;
            if (h != null) h(index);
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        internal static bool inLoop;
        internal static int pendingScene = -1;
        internal static int activeScene;

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string name;
            public double due;
            public float repeat;
            public bool dead;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.m_Destroyed && !go.transform.root.m_GO.m_IsAsset) yield return go;
            }
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            var r = new List<Object>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
                if (firstOnly && r.Count > 0) break;
            }
            return r;
        }

        internal static T[] ToArray<T>(List<Component> list)
        {
            var r = new T[list.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)(object)list[i];
            return r;
        }

        // ---------------- lifecycle ----------------
        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive) ActivateTree(go); else DeactivateTree(go);
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) ActivateComponent(c);
            foreach (Transform ch in go.transform.m_Children.ToArray())
                if (ch.m_GO.m_Active && !ch.m_Destroyed) ActivateTree(ch.m_GO);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                StopCoroutine(mb, null, null);
                if (mb.m_Live) Disable(mb);
            }
            foreach (Transform ch in go.transform.m_Children.ToArray())
                if (ch.m_GO.m_Active && !ch.m_Destroyed) DeactivateTree(ch.m_GO);
        }

        /// <summary>Awake (once) then OnEnable, when the component's object is active in the scene.</summary>
        internal static void ActivateComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || !mb.m_GO.activeInHierarchy) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.TypeInfo info = mb.m_Info = Messages.Info(mb.GetType());
                mb.m_Update = Messages.MakeAction(mb, info.Update);
                mb.m_LateUpdate = Messages.MakeAction(mb, info.LateUpdate);
                mb.m_FixedUpdate = Messages.MakeAction(mb, info.FixedUpdate);
                Call(mb, info.Awake, "Awake");
                if (mb.m_Destroyed || !mb.m_GO.activeInHierarchy) return;
            }
            if (mb.m_Enabled && !mb.m_Live) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.m_Live = true;
            if (!mb.m_InLiveList) { mb.m_InLiveList = true; live.Add(mb); }
            Call(mb, mb.m_Info.OnEnable, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            mb.m_Live = false;
            Call(mb, mb.m_Info.OnDisable, "OnDisable");
        }

        static void Call(MonoBehaviour mb, MethodInfo m, string what)
        {
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
                var e = r as IEnumerator;
                if (e != null) mb.StartCoroutine(e);
            }
            catch (Exception ex) { Report(ex, mb, what); }
        }

        static void CallAction(Action a, MonoBehaviour mb, string what)
        {
            try { a(); }
            catch (Exception ex) { Report(ex, mb, what); }
        }

        internal static void Report(Exception e, Object context, string where)
        {
            StandIn.Exceptions.Add(e);
            string ctx = ReferenceEquals(context, null) ? "" : " (" + where + " of " + context.GetType().Name + " on '" + SafeName(context) + "')";
            var frames = new List<string>();
            if (e.StackTrace != null)
                foreach (string line in e.StackTrace.Split('\n'))
                {
                    string t = line.Trim();
                    if (t.Length == 0 || t.StartsWith("at System.Reflection.") || t.StartsWith("at UnityEngine.Engine.")
                        || t.StartsWith("at UnityEngine.Messages.")) continue;
                    frames.Add(t);
                    if (frames.Count == 3) break;
                }
            Debug.Write("[Exception] " + e.GetType().Name + ": " + e.Message + ctx + (frames.Count > 0 ? " | " + string.Join(" | ", frames) : ""));
        }

        static string SafeName(Object o)
        {
            var c = o as Component;
            return c != null && !ReferenceEquals(c.m_GO, null) ? c.m_GO.m_Name : o.m_Name;
        }

        // ---------------- the frame ----------------
        internal static void Frame()
        {
            inLoop = true;
            try
            {
                Time.BeginFrame();
                Input.BeginFrame();

                MonoBehaviour[] snap = live.ToArray();
                foreach (MonoBehaviour mb in snap)
                    if (mb.m_Live && !mb.m_Started) DoStart(mb);

                double fdt = Time.fixedDeltaTime;
                while (fdt > 0 && Time.m_FixedTime + fdt <= Time.m_Time + 1e-7)
                {
                    Time.m_FixedTime += fdt;
                    Time.m_InFixed = true;
                    try
                    {
                        snap = live.ToArray();
                        foreach (MonoBehaviour mb in snap)
                            if (mb.m_Live && mb.m_Started && mb.m_FixedUpdate != null) CallAction(mb.m_FixedUpdate, mb, "FixedUpdate");
                    }
                    finally { Time.m_InFixed = false; }
                }

                snap = live.ToArray();
                foreach (MonoBehaviour mb in snap)
                {
                    if (!mb.m_Live) continue;
                    if (!mb.m_Started) { DoStart(mb); if (!mb.m_Live) continue; }
                    if (mb.m_Update != null) CallAction(mb.m_Update, mb, "Update");
                }

                RunInvokes();
                RunCoroutines();

                snap = live.ToArray();
                foreach (MonoBehaviour mb in snap)
                    if (mb.m_Live && mb.m_Started && mb.m_LateUpdate != null) CallAction(mb.m_LateUpdate, mb, "LateUpdate");

                ProcessDestroys();
                Compact();
                if (pendingScene >= 0) LoadPendingScene();
            }
            finally { inLoop = false; }
        }

        static void DoStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            Call(mb, mb.m_Info.Start, "Start");
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.m_Destroyed);
            live.RemoveAll(mb =>
            {
                if (mb.m_Live && !mb.m_Destroyed) return false;
                mb.m_InLiveList = false;
                return true;
            });
            coroutines.RemoveAll(c => c.m_Done);
            invokes.RemoveAll(e => e.dead);
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.m_Destroyed || !mb.m_GO.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(mb, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine, Coroutine co)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.m_Owner != mb || c.m_Done) continue;
                if (routine != null && c.m_Root != routine) continue;
                if (co != null && c != co) continue;
                c.m_Done = true;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator e = c.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { c.m_Done = true; Report(ex, c.m_Owner, "coroutine"); return; }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                    continue;
                }
                object y = e.Current;
                c.m_WaitFrame = Time.frameCount + 1;
                c.m_WaitTime = 0;
                c.m_Realtime = false;
                c.m_WaitFor = null;
                if (y is WaitForSeconds) c.m_WaitTime = Time.m_Time + ((WaitForSeconds)y).m_Seconds;
                else if (y is WaitForSecondsRealtime) { c.m_Realtime = true; c.m_WaitTime = Time.m_Unscaled + ((WaitForSecondsRealtime)y).waitTime; }
                else if (y is Coroutine) c.m_WaitFor = (Coroutine)y;
                else if (y is IEnumerator) { c.m_Stack.Push((IEnumerator)y); continue; }
                return;
            }
        }

        static void RunCoroutines()
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = coroutines[i];
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GO.activeInHierarchy) { c.m_Done = true; continue; }
                if (Time.frameCount < c.m_WaitFrame) continue;
                if (c.m_WaitFor != null && !c.m_WaitFor.m_Done) continue;
                double now = c.m_Realtime ? Time.m_Unscaled : Time.m_Time;
                if (now + 1e-7 < c.m_WaitTime) continue;
                Step(c);
            }
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, name = name, due = Time.m_Time + Math.Max(0f, time), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in invokes) if (e.target == mb && (name == null || e.name == name)) e.dead = true;
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in invokes) if (!e.dead && e.target == mb && (name == null || e.name == name)) return true;
            return false;
        }

        static void RunInvokes()
        {
            int n = invokes.Count;
            for (int i = 0; i < n; i++)
            {
                InvokeEntry e = invokes[i];
                if (e.dead) continue;
                if (e.target.m_Destroyed) { e.dead = true; continue; }
                if (e.due > Time.m_Time + 1e-7) continue;
                if (e.repeat > 0f) e.due += e.repeat; else e.dead = true;
                MethodInfo m = Messages.Find0(e.target.GetType(), e.name);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.name + " couldn't be called."); continue; }
                Call(e.target, m, "Invoke " + e.name);
            }
        }

        // ---------------- Destroy ----------------
        internal static void QueueDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (t > 0f) { timedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.m_Time + t)); return; }
            if (obj.m_DestroyPending) return;
            obj.m_DestroyPending = true;
            destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (timedDestroys[i].Value > Time.m_Time + 1e-7) continue;
                Object o = timedDestroys[i].Key;
                timedDestroys.RemoveAt(i);
                QueueDestroy(o, 0f);
            }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                DestroyTree(go);
                Transform t = go.transform;
                if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); }
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c, true);
                if (c.m_GO != null) c.m_GO.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, false);
            foreach (Transform ch in go.transform.m_Children.ToArray()) if (!ch.m_Destroyed) DestroyTree(ch.m_GO);
            go.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool disable)
        {
            if (c.m_Destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (disable && mb.m_Live) Disable(mb);
                mb.m_Live = false;
                StopCoroutine(mb, null, null);
                CancelInvoke(mb, null);
                if (mb.m_Awoken) Call(mb, mb.m_Info.OnDestroy, "OnDestroy");
            }
            c.m_Destroyed = true;
            if (c is Camera) cameras.Remove((Camera)c);
        }

        // ---------------- scenes and reset ----------------
        internal static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_IsAsset && !go.m_DontDestroy) DestroyNow(go);
            ProcessDestroys();
            Compact();
            activeScene = index;
            Time.m_LevelLoad = Time.m_Time;
            try { StandIn.RaiseSceneLoading(index); }
            catch (Exception e) { Report(e, null, "SceneLoading"); }
        }

        internal static void ResetAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
            ProcessDestroys();
            foreach (GameObject go in objects) go.m_Destroyed = true;
            Compact();
            Resources.ClearCache();
            live.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            cameras.Clear();
            pendingScene = -1;
            activeScene = 0;
            Time.ResetTime();
            Input.ResetInput();
            Random.InitState(Random.DefaultSeed);
        }
    }

    // ---------------- messages by name ----------------
    internal static class Messages
    {
        internal sealed class TypeInfo
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        }

        static readonly Dictionary<Type, TypeInfo> infos = new Dictionary<Type, TypeInfo>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> zeroArg = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static TypeInfo Info(Type t)
        {
            TypeInfo i;
            if (infos.TryGetValue(t, out i)) return i;
            i = new TypeInfo
            {
                Awake = Find0(t, "Awake"), OnEnable = Find0(t, "OnEnable"), Start = Find0(t, "Start"),
                Update = Find0(t, "Update"), LateUpdate = Find0(t, "LateUpdate"), FixedUpdate = Find0(t, "FixedUpdate"),
                OnDisable = Find0(t, "OnDisable"), OnDestroy = Find0(t, "OnDestroy"),
            };
            infos[t] = i;
            return i;
        }

        /// <summary>The parameterless instance method of that name on the most-derived class declaring one
        /// (any access; private base-class methods count).</summary>
        internal static MethodInfo Find0(Type t, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!zeroArg.TryGetValue(t, out d)) zeroArg[t] = d = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!d.TryGetValue(name, out m)) d[name] = m = FindMethod(t, name, p => p.Length == 0);
            return m;
        }

        static MethodInfo FindMethod(Type t, string name, Func<ParameterInfo[], bool> accept)
        {
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(object); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && accept(m.GetParameters())) return m;
            return null;
        }

        internal static MethodInfo Find1(Type t, string name, object arg)
        {
            return FindMethod(t, name, p => p.Length == 1 && (arg == null
                ? (!p[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(p[0].ParameterType) != null)
                : p[0].ParameterType.IsInstanceOfType(arg)));
        }

        internal static Action MakeAction(MonoBehaviour target, MethodInfo m)
        {
            if (m == null) return null;
            if (m.ReturnType == typeof(void)) return (Action)m.CreateDelegate(typeof(Action), target);
            return () =>
            {
                var e = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
                if (e != null) target.StartCoroutine(e);
            };
        }

        /// <summary>SendMessage/BroadcastMessage: calls the named method on every MonoBehaviour of go (and, for
        /// a broadcast, of its active descendants). Exceptions are logged and kept, as for engine callbacks.</summary>
        internal static int Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options, bool broadcast)
        {
            var targets = new List<GameObject>();
            if (broadcast) Collect(go, targets); else targets.Add(go);
            int count = 0;
            foreach (GameObject g in targets)
                foreach (Component c in g.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    MethodInfo m = hasArg ? (Find1(mb.GetType(), name, arg) ?? Find0(mb.GetType(), name)) : Find0(mb.GetType(), name);
                    if (m == null) continue;
                    count++;
                    try
                    {
                        object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
                        var e = r as IEnumerator;
                        if (e != null) mb.StartCoroutine(e);
                    }
                    catch (Exception ex) { Engine.Report(ex, mb, name); }
                }
            if (count == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return count;
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            if (!go.activeInHierarchy) return;
            into.Add(go);
            foreach (Transform ch in go.transform.m_Children) Collect(ch.m_GO, into);
        }
    }

    // ---------------- yield instructions ----------------
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_WaitFrame;
        internal double m_WaitTime;
        internal bool m_Realtime;
        internal Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            m_Owner = owner;
            m_Root = root;
            m_Stack.Push(root);
        }
    }

    /// <summary>Waits the given number of seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    /// <summary>Resumes in the next frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Resumes in the next frame.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // ---------------- Time ----------------
    /// <summary>Simulated time: advances by StandIn.FrameTime per frame (not by the wall clock), so runs repeat.</summary>
    public class Time
    {
        internal static double m_Time, m_Unscaled, m_FixedTime, m_LevelLoad;
        internal static float m_Delta, m_UnscaledDelta;
        internal static int m_Frame;
        internal static bool m_InFixed;
        static float m_TimeScale = 1f, m_FixedDelta = 0.02f, m_MaxDelta = 1f / 3f;

        public static float time { get { return (float)(m_InFixed ? m_FixedTime : m_Time); } }
        public static float deltaTime { get { return m_InFixed ? m_FixedDelta : m_Delta; } }
        public static float smoothDeltaTime { get { return m_Delta; } }
        public static float unscaledDeltaTime { get { return m_UnscaledDelta; } }
        public static float unscaledTime { get { return (float)m_Unscaled; } }
        public static float realtimeSinceStartup { get { return (float)m_Unscaled; } }
        public static float fixedTime { get { return (float)m_FixedTime; } }
        public static float timeSinceLevelLoad { get { return (float)(m_Time - m_LevelLoad); } }
        public static int frameCount { get { return m_Frame; } }
        public static float fixedDeltaTime { get { return m_FixedDelta; } set { m_FixedDelta = Math.Max(0.0001f, value); } }
        public static float maximumDeltaTime { get { return m_MaxDelta; } set { m_MaxDelta = value; } }
        public static float timeScale { get { return m_TimeScale; } set { m_TimeScale = Math.Max(0f, value); } }

        internal static void BeginFrame()
        {
            m_Frame++;
            m_UnscaledDelta = StandIn.FrameTime;
            m_Unscaled += StandIn.FrameTime;
            m_Delta = Math.Min(StandIn.FrameTime, m_MaxDelta) * m_TimeScale;
            m_Time += m_Delta;
        }

        internal static void ResetTime()
        {
            m_Time = m_Unscaled = m_FixedTime = m_LevelLoad = 0;
            m_Delta = m_UnscaledDelta = 0f;
            m_Frame = 0;
            m_InFixed = false;
            m_TimeScale = 1f;
            m_FixedDelta = 0.02f;
            m_MaxDelta = 1f / 3f;
        }
    }

    // ---------------- Input ----------------
    /// <summary>The simulated device: no key, button or touch unless pressed through StandIn.</summary>
    public class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<int, KeyValuePair<KeyCode, Vector3>>> queue = new List<KeyValuePair<int, KeyValuePair<KeyCode, Vector3>>>();
        static bool mouseHeld, mouseDown, mouseUp;
        static Vector3 mousePos;

        public static Vector3 mousePosition { get { return mousePos; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool anyKey { get { return held.Count > 0 || mouseHeld; } }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return false; } }
        public static bool mousePresent { get { return true; } }
        public static bool multiTouchEnabled { get; set; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        // kind: 0 key down, 1 key up, 2 mouse down, 3 mouse move, 4 mouse up; applied at the start of the next frame
        internal static void Queue(int kind, KeyCode key, Vector3 pos)
        {
            queue.Add(new KeyValuePair<int, KeyValuePair<KeyCode, Vector3>>(kind, new KeyValuePair<KeyCode, Vector3>(key, pos)));
        }

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            mouseDown = mouseUp = false;
            foreach (var e in queue)
            {
                KeyCode k = e.Value.Key;
                switch (e.Key)
                {
                    case 0: if (held.Add(k)) down.Add(k); break;
                    case 1: if (held.Remove(k)) up.Add(k); break;
                    case 2: mousePos = e.Value.Value; if (!mouseHeld) { mouseHeld = true; mouseDown = true; } break;
                    case 3: mousePos = e.Value.Value; break;
                    case 4: mousePos = e.Value.Value; if (mouseHeld) { mouseHeld = false; mouseUp = true; } break;
                }
            }
            queue.Clear();
        }

        internal static void ResetInput()
        {
            held.Clear(); down.Clear(); up.Clear(); queue.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            mousePos = Vector3.zero;
        }
    }
}
