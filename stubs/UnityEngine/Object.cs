// A stand-in for the Unity engine: objects, components, transforms, scripts and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // As in Unity, a destroyed object, like a missing one, is false.
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here; Unity also accepts a component and returns the
            // matching component of the copy.
            GameObject copy = Clone(original as GameObject, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            foreach (var c in original.components.Skip(1))
            {
                var added = (Component)Activator.CreateInstance(c.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        // Copies what Unity serializes (a script's public fields, an engine component's state); a reference
        // into the copied hierarchy is pointed at its copy.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            object Remap(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && t.Assembly != typeof(Object).Assembly) continue;
                    object value = f.GetValue(from);
                    if (value is Object[] array)
                    {
                        var copied = (Object[])array.Clone();
                        for (int i = 0; i < copied.Length; i++) copied[i] = (Object)Remap(copied[i]);
                        value = copied;
                    }
                    f.SetValue(to, Remap(value));
                }
        }

        // Done at the end of the frame, as in Unity.
        public static void Destroy(Object o)
        {
            // Anything but a GameObject is ignored here; Unity also destroys a single component
            // this way.
            if (o is GameObject g) Host.toDestroy.Add(g);
        }

        public static T FindObjectOfType<T>() where T : Object => Host.Components<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // A script's coroutines end when its object is deactivated, as in Unity.
            if (!value) Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        static IEnumerable<GameObject> Active => Host.objects.Where(g => g.activeInHierarchy);
        /// <summary>
        /// This matches the whole name only; Unity's Find also takes a path through the hierarchy,
        /// split by slashes.
        /// </summary>
        public static GameObject Find(string name) => Active.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that no object has gives null here, even one that is not defined; Unity throws for
        /// a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // World position is the sum of the parents' positions; unlike Unity, a parent's
            // rotation and scale do not act on it, and rotation is never combined with a parent's.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        // Turns the object so that its forward axis (z) points at the target.
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double yaw = Math.Atan2(d.x, d.z) / 2, pitch = Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / 2;
            float sy = (float)Math.Sin(yaw), cy = (float)Math.Cos(yaw), sp = (float)Math.Sin(pitch), cp = (float)Math.Cos(pitch);
            rotation = new Quaternion(cy * sp, sy * cp, -sy * sp, cy * cp);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;

        // Runs the routine to its next yield; false once it has ended.
        internal bool Step()
        {
            try
            {
                if (!routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
            // Only WaitForSeconds delays the routine. Any other value, including a nested
            // coroutine that Unity would wait on, lets it go on at the next coroutine pass.
            wakeAt = Time.clock + (routine.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            if (c.Step()) Host.coroutines.Add(c);
            return c;
        }
    }
}
