// Stand-in for the game engine's player loop (the host's part, not an engine API): the running
// scene, scene building and level loading, the frame step with its messages and coroutines,
// Instantiate and Destroy, the serializer's defaults, GUI lines and clicks, and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int building;
        internal static int pendingLevel = -1;
        internal static readonly HashSet<string> pendingClicks = new HashSet<string>();
        internal static readonly List<string> guiLines = new List<string>();

        /// <summary>The lines recorded by the last frame's GUI pass.</summary>
        public static readonly List<string> GuiLines = new List<string>();
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Exceptions thrown by scripts' messages, logged as the engine logs them.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>The saved preferences' file: PLAYERPREFS_PATH, or PlayerPrefs.txt in the working folder.</summary>
        public static string PlayerPrefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt";

        class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resumeAt;
        }

        /// <summary>Empties the scene and sets time, screen, input and GUI back to a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in scene) foreach (Transform t in g.transform.Hierarchy()) t.gameObject.destroyed = true;
            scene.Clear(); kept.Clear(); toDestroy.Clear(); levels.Clear(); coroutines.Clear();
            GuiLines.Clear(); guiLines.Clear(); pendingClicks.Clear(); Logs.Clear(); Errors.Clear();
            building = 0; pendingLevel = -1; Application.loadedLevel = 0;
            Time.deltaTime = 0; Time.fixedTime = 0; Time.timeScale = 1;
            Screen.width = 800; Screen.height = 600;
            Input.down.Clear(); Input.up.Clear(); Input.touches = new Touch[0];
            AudioListener.pause = false; AudioListener.volume = 1;
        }

        /// <summary>Builds a scene as the engine loads one: Awake waits until the whole scene stands.</summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building == 0)
                foreach (MonoBehaviour b in Behaviours())
                    if (b.owner.activeInHierarchy) Awake(b);
        }

        /// <summary>The scene builder that Application.LoadLevel(level) runs.</summary>
        public static void RegisterLevel(int level, Action builder) { levels[level] = builder; }

        /// <summary>Takes an object and its children out of the running scene, as a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Hierarchy()) { scene.Remove(t.gameObject); t.gameObject.inScene = false; }
            return prefab;
        }

        /// <summary>A click on the control with this text: its next Button call returns true once.</summary>
        public static void Click(string text) { pendingClicks.Add(text); }
        public static void KeyDown(KeyCode key) { Input.down.Add(key); }
        public static void KeyUp(KeyCode key) { Input.up.Add(key); }

        /// <summary>Blank placeholder art for every unset texture, sound clip and skin of a component.</summary>
        public static void Placeholders(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(Texture2D)) f.SetValue(c, new Texture2D(64, 64) { name = f.Name });
                else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
                else if (f.FieldType == typeof(GUISkin))
                    f.SetValue(c, new GUISkin { name = f.Name, customStyles = Enumerable.Range(0, 10).Select(i => new GUIStyle { name = "custom style " + i }).ToArray() });
            }
        }

        public static void Run(int frames, float step = 0.02f)
        {
            for (int i = 0; i < frames; i++) Step(step);
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, OnGUI, then destroys and the level load.</summary>
        public static void Step(float step = 0.02f)
        {
            Time.deltaTime = step * Time.timeScale;
            // fixedDeltaTime is set to the frame's unscaled step and fixedTime grows by the scaled
            // step, so FixedUpdate below runs exactly once a frame unless time is stopped; Unity
            // advances fixed time by its own interval and may run FixedUpdate several times in a
            // frame or not at all.
            Time.fixedDeltaTime = step;
            Time.fixedTime += Time.deltaTime;
            MonoBehaviour[] frame = Behaviours();
            foreach (MonoBehaviour b in frame)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    IEnumerator routine = Invoke(b, "Start", null) as IEnumerator;
                    if (routine != null) Resume(new Coroutine { owner = b, routine = routine });
                }
            if (Time.timeScale != 0) Send(frame, "FixedUpdate");
            Send(frame, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (Runs(co.owner) && Time.fixedTime >= co.resumeAt) { coroutines.Remove(co); Resume(co); }
            // Two GUI passes, as the engine's layout and repaint events; the lines are the repaint's.
            for (int pass = 0; pass < 2; pass++)
            {
                guiLines.Clear();
                foreach (MonoBehaviour b in frame)
                    if (Runs(b) && b.started)
                    {
                        GUI.color = Color.white;
                        GUI.skin = null;
                        Invoke(b, "OnGUI", null);
                    }
            }
            GuiLines.Clear();
            GuiLines.AddRange(guiLines);
            Input.down.Clear(); Input.up.Clear();
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingLevel >= 0) LoadLevel();
        }

        static void Send(MonoBehaviour[] frame, string message)
        {
            foreach (MonoBehaviour b in frame)
                if (Runs(b) && b.started) Invoke(b, message, null);
        }

        static void Resume(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) return;
            }
            catch (Exception e) { Error(e); return; }
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            // Anything yielded other than WaitForSeconds, null included, waits only until the next
            // frame; in Unity, for example, a yielded coroutine holds this one until that
            // coroutine ends.
            co.resumeAt = Time.fixedTime + (wait != null ? wait.seconds : 0.0001f);
            coroutines.Add(co);
        }

        static void LoadLevel()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (GameObject g in scene.ToArray())
                if (g.transform.parent == null && !kept.Contains(g)) DestroyNow(g);
            Application.loadedLevel = level;
            Action builder;
            if (levels.TryGetValue(level, out builder)) Build(builder);
            foreach (MonoBehaviour b in Behaviours())
                if (Runs(b)) Invoke(b, "OnLevelWasLoaded", level);
        }

        static MonoBehaviour[] Behaviours()
        {
            return scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        static bool Runs(MonoBehaviour b)
        {
            if (b.destroyed || !b.enabled || !b.owner.inScene || !b.owner.activeInHierarchy) return false;
            Awake(b);
            return true;
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Invoke(b, "Awake", null);
        }

        internal static IEnumerable<GameObject> Active()
        {
            return scene.Where(g => !g.destroyed && g.activeInHierarchy).ToArray();
        }

        internal static void Register(GameObject g) { scene.Add(g); g.inScene = true; }

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && building == 0 && c.owner.inScene && c.owner.activeInHierarchy) Awake(b);
        }

        internal static void Activated(GameObject g)
        {
            if (building > 0 || !g.inScene) return;
            foreach (Transform t in g.transform.Hierarchy())
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (t.gameObject.activeInHierarchy) Awake(b);
        }

        internal static void Destroy(Object o) { if (o) toDestroy.Add(o); }

        internal static void KeepOnLoad(Object o)
        {
            GameObject g = o is Component ? ((Component)o).gameObject : (GameObject)o;
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            kept.Add(g);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            Component c = o as Component;
            if (c != null)
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Invoke(c, "OnDestroy", null);
                c.destroyed = true;
                c.owner.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)o;
            foreach (Transform t in g.transform.Hierarchy().ToArray())
            {
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>())
                    if (b.awoken) Invoke(b, "OnDestroy", null);
                foreach (Component part in t.gameObject.components) part.destroyed = true;
                t.gameObject.destroyed = true;
                scene.Remove(t.gameObject);
                kept.Remove(t.gameObject);
            }
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        /// <summary>Calls a message by name, public or not; an exception is logged and play goes on.</summary>
        internal static object Invoke(Component c, string message, object value)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                if (m == null) continue;
                try { return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null); }
                catch (TargetInvocationException e) { Error(e.InnerException); return null; }
            }
            return null;
        }

        static void Error(Exception e)
        {
            Errors.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            Log(e.GetType().Name + ": " + e.Message);
        }

        internal static void Log(string message) { Logs.Add(message); }

        /// <summary>The serializer's defaults: a null string becomes "" and a null array an empty one.</summary>
        internal static void SerializerDefaults(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
        }

        /// <summary>Copies the object, its children and their components; references into the copy point at the copies.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            // When this is called inside a scene builder, the copy's Awake waits until the outer
            // Build ends; Unity's Instantiate runs Awake on an active copy before returning.
            Build(() =>
            {
                copy = CloneTree(original, null, map);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            });
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (engine || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)))) f.SetValue(target, Remap(f.GetValue(source), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            // Each copy gets its own Material here, where Unity's Instantiate leaves the copy
            // pointing at the same material as the original.
            if (o is Material) return new Material { color = ((Material)o).color, mainTextureScale = ((Material)o).mainTextureScale };
            if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
            Array a = value as Array;
            // Arrays of other elements, and lists, come back as the same instance, so the original
            // and the copy share them, whereas Unity gives the copy its own.
            if (a == null || !typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) return value;
            Array copy = (Array)a.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }
}
