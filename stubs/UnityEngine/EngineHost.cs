// Stand-in for the Unity engine: the part the engine itself runs. It keeps the scene's objects,
// sends the engine's messages, runs frames, loads scenes and keeps prefabs. The start (example/) and
// the tests drive it; the game's scripts never call it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static bool BuildingAsset;
        internal static int FrameCount;
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        private static int deferWake;
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Scene builders by name, in build order (Application.LoadLevel takes either).</summary>
        public static readonly OrderedDictionary<string, Action> Scenes = new OrderedDictionary<string, Action>();
        /// <summary>Prefabs that Resources.Load finds by path.</summary>
        public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
        /// <summary>What GUI and GUILayout drew in the last frame: text and rectangle, GUI space.</summary>
        public static readonly List<KeyValuePair<string, Rect>> GuiItems = new List<KeyValuePair<string, Rect>>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        /// <summary>A scene asked for with Application.LoadLevel and not yet loaded.</summary>
        public static string RequestedLevel;
        internal static string LoadedLevel = string.Empty;

        /// <summary>
        /// Builds objects that are not part of the scene (prefabs): no messages, no look-ups.
        /// </summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            BuildingAsset = true;
            try { return build(); }
            finally { BuildingAsset = false; }
        }

        /// <summary>
        /// Builds scene objects; as on a scene load, Awake and OnEnable come once all are built.
        /// </summary>
        public static void Build(Action build)
        {
            deferWake++;
            try { build(); }
            finally { deferWake--; }
            if (deferWake == 0) flushWake();
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad and builds the named scene.
        /// </summary>
        public static void LoadScene(string name)
        {
            RequestedLevel = null;
            foreach (GameObject go in Objects.ToArray())
                if (ReferenceEquals(go.transform.parent, null) && !go.keepOnLoad) Destroy(go);
            LoadedLevel = name;
            Build(Scenes[name]);
        }

        /// <summary>
        /// One frame: Start where due, FixedUpdate, Update, LateUpdate, coroutines, OnGUI; then the
        /// input of this frame becomes the previous one and a requested scene is loaded.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            FrameCount++;
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> due = Behaviours().Where(b => !b.started).ToList();
                if (due.Count == 0) break;
                foreach (MonoBehaviour b in due)
                {
                    if (b.started || !Live(b)) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Sent once each frame, where Unity sends FixedUpdate at a fixed timestep, so zero,
            // one or several times a frame.
            broadcast("FixedUpdate");
            broadcast("Update");
            broadcast("LateUpdate");
            // Coroutines resume after LateUpdate here, while Unity resumes those waiting on yield
            // null or WaitForSeconds after Update and before LateUpdate.
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (c.queuedFrame >= FrameCount || c.resumeAt > Time.time) continue;
                Coroutines.Remove(c);
                if (Live(c.owner)) run(c.owner, c.Step);
            }
            GuiItems.Clear();
            // OnGUI is sent once a frame, where Unity sends it at least twice, once for the layout
            // event and once for repaint, and again for input events.
            broadcast("OnGUI");
            Action[] actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action action in actions) action();
            Input.EndFrame();
            if (RequestedLevel != null && Scenes.ContainsKey(RequestedLevel)) LoadScene(RequestedLevel);
        }

        public static void Frames(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.deltaTime) Frame();
        }

        /// <summary>A touch that begins and the mouse button pressed there, then both released.</summary>
        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.touches = new Touch[] { new Touch { position = new Vector2(x, y), phase = TouchPhase.Began } };
            Input.SetMouseButton(0, true);
            Frame();
            Input.touches = new Touch[0];
            Input.SetMouseButton(0, false);
            Frame();
        }

        /// <summary>The mouse button pressed at one point, moved in steps to another, released there.</summary>
        public static void Drag(float fromX, float fromY, float toX, float toY)
        {
            const int steps = 5;
            Input.SetMouseButton(0, true);
            for (int i = 0; i <= steps; i++)
            {
                Input.mousePosition = new Vector3(fromX + (toX - fromX) * i / steps, fromY + (toY - fromY) * i / steps, 0);
                Frame();
            }
            Input.SetMouseButton(0, false);
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            Frame();
            Input.SetKey(key, false);
            Frame();
        }

        /// <summary>
        /// Destroys every object, kept ones too, and forgets scenes, prefabs and what was recorded.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
                if (ReferenceEquals(go.transform.parent, null)) Destroy(go);
            Objects.Clear();
            Coroutines.Clear();
            nextFrame.Clear();
            pendingWake.Clear();
            Scenes.Clear();
            Prefabs.Clear();
            GuiItems.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            RequestedLevel = null;
            LoadedLevel = string.Empty;
            Time.time = 0;
            Input.Reset();
        }

        internal static void OnNextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return Objects.Where(go => go.active && !go.destroyed).ToList();
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.active;
        }

        private static void broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Live(b)) Send(b, message);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (deferWake > 0) { pendingWake.Add(b); return; }
            if (b.destroyed || !b.gameObject.active) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.active) Send(b, "OnEnable");
        }

        private static void flushWake()
        {
            while (pendingWake.Count > 0)
            {
                MonoBehaviour[] woken = pendingWake.ToArray();
                pendingWake.Clear();
                foreach (MonoBehaviour b in woken) Wake(b);
            }
        }

        /// <summary>
        /// Calls the most derived method of that name, whatever its access; an exception it throws
        /// is logged and the caller goes on.
        /// </summary>
        internal static void Send(MonoBehaviour target, string message, object value = null)
        {
            MethodInfo method = find(target.GetType(), message);
            if (method == null) return;
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            run(target, () => method.Invoke(target, args));
        }

        private static void run(MonoBehaviour target, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + " in " + target.GetType().Name + ": " + inner.Message + Environment.NewLine + inner.StackTrace);
            }
        }

        private static MethodInfo find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[key] = found;
            return found;
        }

        internal static void Destroy(Object obj)
        {
            // Destruction takes effect during this call, with OnDisable and OnDestroy sent at
            // once, unlike Unity, where an object passed to Object.Destroy is removed only after
            // the current Update loop.
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    if (mb.enabled && c.gameObject.active) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            collect(go, tree);
            foreach (GameObject g in tree)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.awoken && mb.enabled && g.active && !mb.destroyed) Send(mb, "OnDisable");
            foreach (GameObject g in tree)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                Objects.Remove(g);
            }
            if (!ReferenceEquals(go.transform.parent, null)) go.transform.parent.children.Remove(go.transform);
        }

        private static void collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) collect(child.gameObject, tree);
        }

        /// <summary>
        /// Copies the whole tree of the original with every component's fields, points references
        /// into that tree at the copies, then sends Awake and OnEnable.
        /// </summary>
        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = copyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            // Every instance field is copied, private and non-serialized ones too, where Unity's
            // Instantiate copies only serialized fields.
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) copyFields((Component)pair.Key, (Component)pair.Value, map);
            deferWake++;
            foreach (Object o in map.Values)
                if (o is MonoBehaviour) Wake((MonoBehaviour)o);
            deferWake--;
            if (deferWake == 0) flushWake();
            return map[original];
        }

        /// <summary>
        /// A component made as the engine makes it: with its parameterless constructor where it
        /// has one, else with no constructor run.
        /// </summary>
        internal static Component Create(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
                return (Component)Activator.CreateInstance(type, true);
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            if (c is Behaviour) ((Behaviour)c).enabled = true;
            return c;
        }

        private static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = Create(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) copyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void copyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(source);
                    Object mapped;
                    // Values other than references into the copied tree are assigned as they are,
                    // so a list or array field is shared with the original, whereas Unity's
                    // Instantiate gives the copy its own serialized list.
                    if (value is Object && map.TryGetValue((Object)value, out mapped)) value = mapped;
                    f.SetValue(copy, value);
                }
            }
        }
    }
}
