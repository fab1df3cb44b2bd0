// Stand-in for the engine's player loop (UnityEngine): registers objects, calls the lifecycle
// methods (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// OnLevelWasLoaded, OnApplicationPause) by name, runs invokes and coroutines on scaled time,
// destroys objects, copies hierarchies for Instantiate and loads the scenes that the start
// registers by name. A frame is 0.02 s of real time.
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
        /// Each frame adds exactly this much real time, so unscaledDeltaTime never varies; in the
        /// engine, frame length follows the device.
        /// </summary>
        public const float FrameTime = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;
        static long invokeSeq;
        static float fixedTime;
        static string pendingScene;

        /// <summary>Every line the scripts and stand-ins print, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        public static int SceneIndex { get; private set; } = -1;
        public static string SceneName { get { return SceneIndex < 0 ? "" : scenes[SceneIndex].Key; } }

        class Invocation { public MonoBehaviour target; public string method; public float at, repeat; public long seq; }

        /// <summary>Forgets every object, scene, timer and preference held in memory.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); scenes.Clear(); coroutines.Clear(); invokes.Clear(); delayedDestroys.Clear();
            destroyQueue.Clear(); loads.Clear(); Log.Clear(); Resources.Clear(); Input.Clear(); GUI.Clear();
            building = 0; fixedTime = 0; pendingScene = null; SceneIndex = -1;
            Time.Reset();
            // Each reset reports the platform as Android, whatever machine runs the code; the
            // engine reports the device it actually runs on.
            Application.platform = RuntimePlatform.Android;
        }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static IEnumerable<string> SceneNames { get { return scenes.Select(s => s.Key); } }
        public static int IndexOf(string name) { return scenes.FindIndex(s => s.Key == name); }

        /// <summary>Asks for a scene by name at the end of the frame; an unknown name is refused.</summary>
        public static bool RequestScene(string name)
        {
            if (IndexOf(name) < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return false; }
            pendingScene = name;
            return true;
        }
        internal static AsyncOperation LoadAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            if (IndexOf(name) < 0) { RequestScene(name); op.isDone = true; return op; }
            op.scene = name;
            loads.Add(op);
            return op;
        }

        /// <summary>Replaces every object that is not kept with the named scene, built by its registered builder.</summary>
        public static void LoadNow(string name)
        {
            pendingScene = null;
            int index = IndexOf(name);
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept && !go.asset) DestroyNow(go);
            SceneIndex = index;
            int first = objects.Count;
            building++;
            try { scenes[index].Value(); } finally { building--; }
            foreach (GameObject go in objects.Skip(first).ToArray())
                if (go.transform.parent == null && !go.asset && go.activeInHierarchy) Activate(go);
            foreach (MonoBehaviour mb in Behaviours(false)) Call(mb, "OnLevelWasLoaded", index);
        }

        /// <summary>Builds objects without running their lifecycle, as a scene file is read.</summary>
        public static void Build(Action build) { building++; try { build(); } finally { building--; } }
        public static void MakeAsset(GameObject go) { go.asset = true; }

        internal static void Register(GameObject go) { objects.Add(go); }
        /// <summary>The objects of the scene and those kept from earlier ones, oldest first.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.IsAsset) yield return go;
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool startedOnly)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.enabledFlag && mb.awoken && go.activeInHierarchy && (!startedOnly || mb.started))
                        yield return mb;
                }
            }
        }

        // ---- lifecycle ----

        internal static Component NewComponent(Type type, GameObject go)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            Serialization.FillDefaults(c);
            return c;
        }

        static bool Live(GameObject go) { return building == 0 && !go.destroyed && !go.IsAsset; }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && Live(c.go) && c.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabledFlag && !mb.onEnableCalled && !mb.destroyed && mb.go.activeInHierarchy) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (!Live(go)) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static void Activate(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && go.activeInHierarchy && !c.destroyed) Wake((MonoBehaviour)c);
        }

        static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToArray())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    StopCoroutines(mb, null);
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!Live(mb.go) || !mb.go.activeInHierarchy) return;
            if (mb.enabledFlag) Wake(mb);
            else if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
        }

        static MethodInfo Find(Type type, string name, int maxArgs)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= maxArgs)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a method by name as the engine does, with its one argument if it takes one.</summary>
        static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name, 1);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[0];
            try
            {
                if (ps.Length == 1)
                    args = new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                object result = m.Invoke(mb, args);
                if (result is IEnumerator && !mb.destroyed) StartCoroutine(mb, (IEnumerator)result);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
            return true;
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, object arg) { return Call(mb, name, arg); }

        /// <summary>Sends OnApplicationPause to every active script, as the phone does on leaving or coming back.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours(false)) Call(mb, "OnApplicationPause", paused);
        }

        // ---- destroy and instantiate ----

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (t > 0) delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            // A Transform passed here falls to the last branch, which only marks it destroyed and
            // leaves it on its object; the engine refuses to destroy a Transform and logs an
            // error.
            Component c = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy && Live(go)) Deactivate(go);
                foreach (GameObject g in Tree(go).ToArray())
                {
                    foreach (Component k in g.components.ToArray())
                        if (k is MonoBehaviour && ((MonoBehaviour)k).awoken) Call((MonoBehaviour)k, "OnDestroy");
                    foreach (Component k in g.components) k.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            }
            else if (c != null && !(c is Transform))
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, null);
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything other than a GameObject or a component comes back as the same instance,
            // with no copy made; the engine's Instantiate returns a new object, for example a new
            // Material.
            if (source == null) return original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            building++;
            try
            {
                copy = CopyTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform)) Serialization.CopyFields(pair.Key, pair.Value, map);
                copy.transform.position = position ?? source.transform.position;
                copy.transform.rotation = rotation ?? source.transform.rotation;
            }
            finally { building--; }
            if (Live(copy) && copy.activeInHierarchy) Activate(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // ---- invokes and coroutines ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = mb, method = method, at = Time.time + delay, repeat = repeat, seq = invokeSeq++ });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Any(i => i.target == mb && i.method == method); }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.at <= Time.time + 1e-4f).OrderBy(i => i.at).ThenBy(i => i.seq).ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                Call(i.target, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = mb };
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == mb && (routine == null || co.routine == routine)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; Debug.LogException(e); return; }
            co.waitingFor = co.routine.Current;
            WaitForSeconds wait = co.waitingFor as WaitForSeconds;
            if (wait != null) co.resumeAt = Time.time + wait.seconds;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.steppedFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-4f;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----

        /// <summary>Runs one frame of 0.02 s real time, scaled by Time.timeScale for game time.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.realtimeSinceStartup += FrameTime;
            Time.unscaledDeltaTime = FrameTime;
            float scaled = FrameTime * Time.timeScale;
            Time.deltaTime = scaled;
            Time.time += scaled;

            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress here follows a fixed schedule: 0.3, then 0.6, then 0.9 on the third
                // frame. At 0.9 the scene is requested, and the end of that same frame loads it
                // and sets progress to 1. In the engine, progress follows the actual load.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && pendingScene == null) pendingScene = op.scene;
            }

            foreach (MonoBehaviour mb in Behaviours(false).ToArray())
                if (!mb.started && mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }

            fixedTime += scaled;
            // Nothing caps the steps here. If fixedDeltaTime is 0.02, a timeScale of 10 adds 0.2 s
            // per frame and so runs ten FixedUpdates in one frame; the engine limits that catch-up
            // with Time.maximumDeltaTime.
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Behaviours(true)) Call(mb, "FixedUpdate");
            }
            Time.deltaTime = scaled;

            foreach (MonoBehaviour mb in Behaviours(true)) Call(mb, "Update");
            NavMeshAgent.MoveAll();
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours(true)) Call(mb, "LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame for each started script; the engine calls it several times
            // a frame, once per GUI event such as layout and repaint, so a tap here is judged on
            // this single pass.
            foreach (MonoBehaviour mb in Behaviours(true)) { GUI.owner = mb; Call(mb, "OnGUI"); }
            GUI.EndFrame();
            RunCoroutines(true);

            foreach (KeyValuePair<Object, float> d in delayedDestroys.ToArray())
                if (Time.time >= d.Value - 1e-4f) { delayedDestroys.Remove(d); destroyQueue.Add(d.Key); }
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();

            if (pendingScene != null)
            {
                string scene = pendingScene;
                LoadNow(scene);
                foreach (AsyncOperation op in loads.Where(l => l.scene == scene).ToArray()) { op.progress = 1f; op.isDone = true; loads.Remove(op); }
            }
        }

        /// <summary>Runs frames for the given real seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }
    }
}
