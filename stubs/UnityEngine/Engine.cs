// Stand-in for the engine's player loop: the scene's objects, the script lifecycle (Awake, OnEnable,
// Start, Update, OnGUI, OnDisable, OnDestroy), coroutines, Invoke, destruction and level loading,
// stepped in fixed frames of 1/30 s by the host (stubs/Player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Frames here are a fixed 1/30 s of game time apart, so the host's "wait 0.5" becomes
        /// Math.Round(0.5 / FrameTime) = 15 frames; in Unity a frame's length follows the real time
        /// it took.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        /// <summary>Where every line the engine prints goes (the host's output).</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Builds the named scene's objects (the layouts).</summary>
        public static Action<string> BuildScene = _ => { };
        /// <summary>What the layouts hold at a Resources path (a prefab, a texture, a sound), or null.</summary>
        public static Func<string, Object> LoadResource = _ => null;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        internal static readonly List<WWW> requests = new List<WWW>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingLevel;
        static int batch;
        static readonly List<GameObject> batched = new List<GameObject>();
        internal static int frameCount;

        /// <summary>Forgets every object and timer: a fresh player (tests run one at a time).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); pendingStart.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); requests.Clear();
            keysDown.Clear(); batched.Clear(); batch = 0; pendingLevel = null; QuitRequested = false; frameCount = 0;
            Time.Reset(); PlayerPrefs.Reload(); GUI.Reset(); Application.Reset(); TouchScreenKeyboard.last = null; AndroidJavaClass.statics.Clear();
        }

        public static void Print(string line) => Output(line);

        /// <summary>Loads a scene at once, as the player does at start.</summary>
        public static void LoadLevelNow(string name) { pendingLevel = name; FinishLevelLoad(); }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed);

        // ------------------------------------------------------------ the frame
        public static void Step()
        {
            foreach (WWW w in requests.ToList()) w.WaitDone();
            requests.RemoveAll(w => w.isDone);
            frameCount++;
            Time.Advance();

            while (pendingStart.Count > 0)
            {
                var starts = pendingStart.ToList();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in starts)
                    if (mb && !mb.started && mb.enabledCalled) { mb.started = true; Send(mb, "Start"); }
            }
            // Only Start, Update and OnGUI are sent in a frame; unlike Unity, there is no
            // FixedUpdate or LateUpdate pass, so those methods are never sent here.
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Send(mb, "Update");

            foreach (Invocation inv in invokes.ToList())
            {
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (Time.time < inv.due) continue;
                if (inv.repeat < 0) invokes.Remove(inv); else inv.due += Math.Max(inv.repeat, FrameTime);
                // A method that is missing or takes parameters is skipped without any message,
                // whereas Unity logs an error when Invoke cannot find the method.
                Send(inv.owner, inv.method);
            }
            RunRoutines(false);
            GUI.BeginFrame();
            // OnGUI is sent once a frame here, while Unity sends it several times a frame: for
            // layout, for repaint and for each input event.
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Send(mb, "OnGUI");
            GUI.EndFrame();
            RunRoutines(true);
            keysDown.Clear();

            foreach (var d in doomed.ToList())
                if (d.due <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
            if (pendingLevel != null) FinishLevelLoad();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().Where(o => !o.destroyed && o.activeSelf)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(mb => mb && mb.enabledCalled);

        internal static void LoadLevel(string name) => pendingLevel = name;

        static void FinishLevelLoad()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
            Application.loadedLevelName = name;
            Print("scene " + name);
            BeginBatch();
            try { BuildScene(name); } finally { EndBatch(); }
        }

        // ------------------------------------------------------------ lifecycle
        public static void BeginBatch() => batch++;
        public static void EndBatch()
        {
            if (--batch > 0) return;
            var list = batched.ToList();
            batched.Clear();
            foreach (GameObject go in list) Refresh(go);
        }

        /// <summary>A GameObject that is not in the scene: a prefab the layouts hold.</summary>
        public static GameObject NewPrefabObject(string name) => new GameObject(name, false);

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (batch > 0) batched.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (batch > 0) return;
            Refresh(c.gameObject);
        }

        internal static void ActiveChanged(GameObject go)
        {
            foreach (Transform t in go.transform.Walk()) if (batch == 0) Refresh(t.gameObject);
        }

        internal static void EnabledChanged(Behaviour b) { if (batch == 0 && b.gameObject.inScene) Refresh(b.gameObject); }

        // Brings each script of the object in line with its state: Awake/OnEnable when it comes on,
        // OnDisable (and its coroutines stopped) when it goes off.
        static void Refresh(GameObject go)
        {
            if (go.destroyed || !go.inScene) return;
            foreach (AudioSource a in go.components.OfType<AudioSource>())
                if (go.activeSelf && !a.awoken) { a.awoken = true; if (a.playOnAwake && a.enabled) a.Play(); }
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                if (go.activeSelf && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                bool on = go.activeSelf && mb.enabled && !mb.destroyed && !go.destroyed;
                if (on && !mb.enabledCalled)
                {
                    mb.enabledCalled = true;
                    Send(mb, "OnEnable");
                    if (!mb.started) pendingStart.Add(mb);
                }
                else if (!on && mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    Send(mb, "OnDisable");
                    if (!go.activeSelf) StopCoroutines(mb);
                }
            }
        }

        internal static Component NewComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Cloner.SerializedFields(type))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || Cloner.IsList(f.FieldType)) && Cloner.IsSerializable(f.FieldType))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            return c;
        }

        internal static void QueueDestroy(Object obj, float t) => doomed.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var all = go.transform.Walk().Reverse().ToList();
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToList()) EndComponent(c);
                foreach (Transform t in all) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            else if (obj is Component c && !(c is Transform))
            {
                EndComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        // ------------------------------------------------------------ messages
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null || m.GetParameters().Length > 0) return;
            try
            {
                // Any message method that returns an IEnumerator runs here as a coroutine, Update
                // and Awake included; Unity runs Start this way but not Update or Awake.
                if (m.Invoke(mb, null) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // ------------------------------------------------------------ coroutines and Invoke
        sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public readonly Coroutine handle = new Coroutine();
            public object wait;
            public float due;
            public int frame;
        }

        sealed class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(body);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                bool more;
                try { more = r.stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; r.stack.Clear(); break; }
                if (!more) { r.stack.Pop(); continue; }
                object y = r.stack.Peek().Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = y;
                r.frame = frameCount;
                if (y is WaitForSeconds ws) r.due = Time.time + ws.seconds;
                return;
            }
            r.handle.done = true;
            routines.Remove(r);
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner) { routines.Remove(r); continue; }
                bool ready = r.wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && Time.time >= r.due,
                    Coroutine c => !endOfFrame && c.done,
                    WWW w => !endOfFrame && w.isDone,
                    _ => !endOfFrame && frameCount > r.frame,
                };
                if (ready) Advance(r);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method = null)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner).ToList())
                if (method == null || r.stack.Last().GetType().Name.Contains("<" + method + ">")) { routines.Remove(r); r.handle.done = true; }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.owner == owner && i.method == method);

        // ------------------------------------------------------------ finding
        internal static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeSelf || go.name != parts[^1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                    match = (t = t.parent) != null && t.gameObject.name == parts[i];
                if (match && (!path.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        internal static bool IsOfTypeName(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType) if (t.Name == name) return true;
            return type.GetInterfaces().Any(i => i.Name == name);
        }

        public static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .FirstOrDefault(t => t.FullName == name || t.Name == name && typeof(Component).IsAssignableFrom(t));
    }
}
