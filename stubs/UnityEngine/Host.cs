// A stand-in for the Unity engine: the frame loop, and in Host the few members that Unity does not have
// and a host program needs (register a scene, keep a prefab, open a scene, press a key, set an axis,
// run frames, draw the screen as text).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static string sceneToLoad;
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static int frames;

        public static string Scene { get; private set; }

        // Scenes are numbered in the order they are added, as in Unity's build settings.
        public static void AddScene(string name, Action build)
        {
            if (!scenes.Any(s => s.name == name)) scenes.Add((name, build));
        }

        // Keeps an object, with its children, outside the scene for Instantiate.
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            foreach (Transform child in g.transform.children) Prefab(child.gameObject);
            return g;
        }

        // Starts the game afresh in the named scene.
        public static void Open(string name)
        {
            Time.timeScale = 1;
            Time.clock = 0;
            Input.pressed.Clear();
            Input.axes.Clear();
            Load(name);
        }

        static void Load(string name)
        {
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            overlaps.Clear();
            frames = 0;
            Scene = name;
            scenes.First(s => s.name == name).build();
        }

        // The key is down in the next frame.
        public static void Press(string key) => Input.pressed.Add(key);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;

        // Runs frames of 1/60 s of real time for that many seconds.
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frames++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.clock += Time.timeScale / 60.0;
            (Input.down, Input.pressed) = (Input.pressed, Input.down);
            Input.pressed.Clear();
            // Only Start, Update and the contact messages reach scripts here; Unity also calls
            // Awake, OnEnable, FixedUpdate and LateUpdate, which this loop never sends.
            foreach (var b in Components<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Physics();
            foreach (var b in Components<MonoBehaviour>().Where(b => b.started)) Send(b, "Update");
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && Time.clock >= c.wakeAt - 1e-6 && !c.Step()) coroutines.Remove(c);
            foreach (var g in toDestroy) Remove(g);
            toDestroy.Clear();
            if (sceneToLoad != null) Load(sceneToLoad);
            sceneToLoad = null;
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            coroutines.RemoveAll(c => c.owner.gameObject == g);
            foreach (Transform child in g.transform.children) Remove(child.gameObject);
        }

        static bool Alive(Component c) => !c.gameObject.destroyed && c.gameObject.activeInHierarchy;

        static void Physics()
        {
            // Bodies are never pushed apart here, so solid colliders pass through each other,
            // where Unity would stop them on contact.
            foreach (var body in Components<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
            var colliders = Components<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Two triggers never report to each other here; Unity sends trigger messages
                    // between two triggers when one of them has a Rigidbody.
                    if (a.isTrigger && b.isTrigger) continue;
                    // A trigger reports only when the solid collider carries the Rigidbody; Unity
                    // also reports when the Rigidbody is on the trigger itself.
                    bool bodied = a.isTrigger ? b.GetComponent<Rigidbody>() != null : b.isTrigger ? a.GetComponent<Rigidbody>() != null
                                : a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null;
                    if (bodied && Collider.Overlap(a, b)) now.Add((a, b));
                }
            foreach (var (a, b) in now)
                if (Alive(a) && Alive(b))
                {
                    // Solid pairs get only OnCollisionEnter here; Unity also sends OnCollisionStay
                    // and OnCollisionExit.
                    bool was = overlaps.Contains((a, b));
                    if (a.isTrigger || b.isTrigger) Send(a, b, was ? "OnTriggerStay" : "OnTriggerEnter", b, a);
                    else if (!was) Send(a, b, "OnCollisionEnter", new Collision(b.gameObject), new Collision(a.gameObject));
                }
            // An object that is gone or inactive drops out of its overlaps with no message, as in Unity.
            foreach (var (a, b) in overlaps)
                if (!now.Contains((a, b)) && Alive(a) && Alive(b) && (a.isTrigger || b.isTrigger)) Send(a, b, "OnTriggerExit", b, a);
            overlaps = now;
        }

        internal static List<T> Components<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        static void Send(Collider a, Collider b, string message, object toA, object toB)
        {
            foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, message, toA);
            foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, message, toB);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a script's message method, found by name as Unity does; what it throws is printed and the frame goes on.
        static void Send(MonoBehaviour script, string message, object argument = null)
        {
            if (!Alive(script)) return;
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        public static string Screen()
        {
            var s = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "== scene {0}, {1:F2} s\n", Scene, frames / 60f));
            foreach (var g in objects.Where(g => g.activeInHierarchy))
            {
                if (g.GetComponent<Rigidbody>() != null || g.tag == "MainCamera") s.Append($"  {g.name} at {g.transform.position}\n");
                foreach (var c in g.components)
                {
                    string shown = c switch
                    {
                        UI.Text t => string.Format(CultureInfo.InvariantCulture, "text \"{0}\" (alpha {1:F2})", t.text, t.color.a),
                        TextMesh m => $"text \"{m.text}\"",
                        UI.Slider b => string.Format(CultureInfo.InvariantCulture, "bar {0:F3}", b.value),
                        UI.Image i => string.Format(CultureInfo.InvariantCulture, "fill {0:F2}", i.fillAmount),
                        AudioSource a when a.isPlaying && !a.mute => $"sound {a.clip?.name}",
                        _ => null
                    };
                    if (shown != null) s.Append($"  {g.name}: {shown}\n");
                }
            }
            return s.ToString();
        }
    }
}
