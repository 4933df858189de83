// Stand-in for the Unity engine's player loop, scene loader and the static classes around it:
// frames of 0.02 s, messages sent as the engine sends them, coroutines and Invoke on scaled time,
// plain physics of boxes along the world axes, input set by the example, and PlayerPrefs kept in
// the text file that PLAYERPREFS_FILE names (playerprefs.txt by default).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>The builder of each scene, by its index; the example registers them.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static bool loading;
        static int pending = -1;

        public static IEnumerable<GameObject> Objects { get { return objects; } }
        internal static IEnumerable<GameObject> Active { get { return objects.Where(o => o.activeInHierarchy); } }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string invoke;
            public float wait;
        }

        /// <summary>Tears the scene down (OnDisable), builds scene n, then wakes what is active.</summary>
        public static void Load(int n)
        {
            // Only OnDisable reaches the old scene's scripts here; Unity also sends OnDestroy when
            // a scene is unloaded.
            foreach (MonoBehaviour s in Scripts.Where(s => s.awoken && s.enabled && s.gameObject.activeInHierarchy)) Send(s, "OnDisable");
            objects = new List<GameObject>();
            routines.Clear();
            Physics.touching.Clear();
            Application.loadedLevel = n;
            loading = true;
            Scenes[n]();
            loading = false;
            Console.WriteLine("scene " + n + " loaded");
            foreach (GameObject o in objects.ToList()) if (o.activeInHierarchy) Wake(o);
        }

        internal static void LoadAtEndOfFrame(int n) { pending = n; }

        public static void Frame()
        {
            // Every frame here lasts exactly 0.02 s times timeScale, whereas Unity measures
            // deltaTime from real frame time.
            Time.deltaTime = 0.02f * Time.timeScale;
            List<MonoBehaviour> scripts = Scripts.ToList();
            foreach (MonoBehaviour s in scripts.Where(s => Live(s) && !s.started)) { s.started = true; Send(s, "Start"); }
            // Only Start and Update are sent; Unity also calls LateUpdate every frame and
            // FixedUpdate on each physics step.
            foreach (MonoBehaviour s in scripts.Where(s => Live(s) && s.started)) Send(s, "Update");
            foreach (Routine r in routines.ToList())
            {
                // Routines go on when their owner's object is deactivated, whereas Unity stops the
                // coroutines of a deactivated GameObject.
                if (!routines.Contains(r) || (r.wait -= Time.deltaTime) > 1e-4f) continue;
                Step(r);
            }
            if (Time.timeScale > 0) Physics.Step();
            Input.EndFrame();
            if (pending >= 0)
            {
                int n = pending;
                pending = -1;
                Load(n);
            }
        }

        static IEnumerable<MonoBehaviour> Scripts { get { return objects.SelectMany(o => o.components).OfType<MonoBehaviour>(); } }

        static bool Live(MonoBehaviour s) { return s.awoken && s.enabled && s.gameObject.activeInHierarchy; }

        internal static void Added(Component c)
        {
            SerializedFields(c);
            if (!loading && c is MonoBehaviour s && c.gameObject.activeInHierarchy) WakeScript(s);
        }

        /// <summary>As the scene loader does, list, array and [Serializable] class fields start non-null.</summary>
        static void SerializedFields(object o)
        {
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t != typeof(string))
                {
                    object value = Activator.CreateInstance(t);
                    SerializedFields(value);
                    f.SetValue(o, value);
                }
            }
        }

        internal static void Activated(GameObject o, bool active)
        {
            if (loading) return;
            if (active) Wake(o);
            else
            {
                foreach (MonoBehaviour s in o.components.OfType<MonoBehaviour>().Where(s => s.awoken && s.enabled).ToList()) Send(s, "OnDisable");
                for (int i = 0; i < o.transform.childCount; i++)
                    if (o.transform.GetChild(i).gameObject.activeSelf) Activated(o.transform.GetChild(i).gameObject, false);
            }
        }

        static void Wake(GameObject o)
        {
            foreach (MonoBehaviour s in o.components.OfType<MonoBehaviour>().ToList()) WakeScript(s);
            for (int i = 0; i < o.transform.childCount; i++)
                if (o.transform.GetChild(i).gameObject.activeSelf) Wake(o.transform.GetChild(i).gameObject);
        }

        static void WakeScript(MonoBehaviour s)
        {
            if (!s.awoken) { s.awoken = true; Send(s, "Awake"); }
            if (s.enabled) Send(s, "OnEnable");
        }

        /// <summary>Calls the script's method of that name, private ones too, with arg converted to its parameter.</summary>
        internal static void Send(MonoBehaviour s, string method, object arg = null)
        {
            for (Type t = s.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                Type p = arg == null ? null : m.GetParameters()[0].ParameterType;
                try { m.Invoke(s, arg == null ? null : new[] { p.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p) }); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps, string invoke)
        {
            Routine r = new Routine { owner = owner, steps = steps, invoke = invoke };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.steps.MoveNext()) routines.Remove(r);
            else r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// This is fixed at 1280 by 720, whereas Unity reports the current screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>What the example sets: keys down for one frame, held buttons and axes.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetButton(string name) { return held.Contains(name); }
        /// <summary>
        /// An axis that was never set reads 0, whereas Unity throws for an axis name missing from
        /// its input settings.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }

        public static void Press(KeyCode key) { down.Add(key); }
        public static void Hold(string name, bool hold) { if (hold) held.Add(name); else held.Remove(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class PlayerPrefs
    {
        static string FileName { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        static Dictionary<string, int> Read()
        {
            if (!File.Exists(FileName)) return new Dictionary<string, int>();
            return File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static int GetInt(string key) { return Read().TryGetValue(key, out int v) ? v : 0; }
        public static bool HasKey(string key) { return Read().ContainsKey(key); }
        public static void DeleteAll() { File.Delete(FileName); }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            // Every SetInt rewrites the whole file at once, whereas Unity keeps changes in memory
            // until Save or quit.
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static int loadedLevel;

        public static void LoadLevel(int index) { EngineLoop.LoadAtEndOfFrame(index); }
        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }

        /// <summary>
        /// This prints and sends OnApplicationQuit, but the program keeps running, unlike Unity's
        /// Quit in a built player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            foreach (GameObject o in EngineLoop.Active.ToList()) o.SendMessage("OnApplicationQuit");
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    /// <summary>While timeScale is above 0, rigidbodies move by their velocity and trigger boxes report overlaps.</summary>
    public static class Physics
    {
        internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes { get { return EngineLoop.Active.Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null && b.enabled).ToList(); } }

        internal static void Step()
        {
            // Bodies move by their velocity alone, with no gravity and no collision response;
            // Unity's Rigidbody falls under gravity by default.
            foreach (Rigidbody body in EngineLoop.Active.Select(o => o.rigidbody).Where(b => b != null).ToList())
                body.transform.position += body.velocity * Time.deltaTime;
            List<BoxCollider> boxes = Boxes;
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && (a.rigidbody || b.rigidbody) && Overlap(a, b)) now.Add((a, b));
                }
            foreach ((BoxCollider a, BoxCollider b) in now) Report(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((BoxCollider a, BoxCollider b) in touching.Except(now).ToList()) Report(a, b, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>
        /// Boxes are compared along the world axes with rotation ignored, whereas Unity's box
        /// colliders turn with their transform.
        /// </summary>
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        static void Report(BoxCollider a, BoxCollider b, string message)
        {
            if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage(message, b);
            if (b.gameObject.activeInHierarchy) b.gameObject.SendMessage(message, a);
        }

        /// <summary>The nearest enabled box that the ray meets within length and does not start in.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float length)
        {
            hit = new RaycastHit();
            float nearest = length;
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Boxes)
            {
                float enter = 0, exit = float.MaxValue;
                float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z }, min = { box.Min.x, box.Min.y, box.Min.z }, max = { box.Max.x, box.Max.y, box.Max.z };
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    inside &= o[i] > min[i] && o[i] < max[i];
                    if (v[i] == 0) { if (o[i] < min[i] || o[i] > max[i]) exit = -1; continue; }
                    float t1 = (min[i] - o[i]) / v[i], t2 = (max[i] - o[i]) / v[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || enter > exit || enter > nearest) continue;
                nearest = enter;
                hit.collider = box;
                hit.point = origin + d * enter;
            }
            return hit.collider != null;
        }
    }
}
