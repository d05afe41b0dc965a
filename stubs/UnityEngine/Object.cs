// Stand-in for the Unity engine: objects, components and the transform hierarchy, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal virtual bool Dead => destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.Dead, bGone = (object)b == null || b.Dead;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.doomed.Add((obj, Time.now + t));

        public static GameObject Instantiate(GameObject original)
        {
            Transform from = original.transform;
            return Instantiate(original, from.position, from.rotation);
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(null);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localEulerAngles = rotation.eulerAngles;
            copy.transform.localScale = original.transform.lossyScale;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Of the given types only RectTransform is used; Unity adds a component for every type
        /// listed.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            all.Add(this);
        }

        /// <summary>
        /// Only stores the flag; Unity's SetActive also calls OnEnable or OnDisable on the object's
        /// scripts when the state changes.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Takes components from the object and all its descendants, inactive ones included, unlike
        /// Unity, whose GetComponentsInChildren without arguments skips inactive children.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Family().SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// A tag no object has gives an empty array; Unity instead throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        IEnumerable<GameObject> Family() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Family()));

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name, transform.GetType()) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            // Each component but the transform is copied field by field, so a field that points at
            // an object of the original still points there, unlike Unity's Instantiate, which
            // redirects references within the copied hierarchy to the copy.
            foreach (Component c in components.Skip(1))
            {
                copy.Attach(c.Copy());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }

        // Takes the object and its children out of the scene.
        internal void Remove()
        {
            foreach (GameObject g in Family().ToList())
            {
                g.destroyed = true;
                all.Remove(g);
            }
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Dead => destroyed || gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs to the first yield now, then goes on each frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            if (c.Resume())
            {
                Engine.coroutines.Add(c);
            }
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;

        internal bool Resume()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            wakeAt = routine.Current is WaitForSeconds w ? Time.now + w.seconds : Time.now;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Turns are about Y (world) and Z (UI) only, as in the scripts: composing them adds the angles.
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform up_;
        Vector3 euler;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => up_;
            set
            {
                Vector3 p = position, e = eulerAngles, s = lossyScale;
                up_?.children.Remove(this);
                up_ = value;
                up_?.children.Add(this);
                position = p;
                eulerAngles = e;
                localScale = value is null ? s : Vector3.Scale(s, Vector3.Inverse(value.lossyScale));
            }
        }
        public Vector3 localEulerAngles { get => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); set => euler = value; }
        public Vector3 eulerAngles
        {
            get => up_ is null ? localEulerAngles : up_.eulerAngles + localEulerAngles;
            set => localEulerAngles = up_ is null ? value : value - up_.eulerAngles;
        }
        public Quaternion rotation { get => new Quaternion { eulerAngles = eulerAngles }; set => eulerAngles = value.eulerAngles; }
        public Vector3 lossyScale => up_ is null ? localScale : Vector3.Scale(up_.lossyScale, localScale);
        public Vector3 position
        {
            get => up_ is null ? localPosition : up_.position + Turn(Vector3.Scale(up_.lossyScale, localPosition), up_.eulerAngles, 1);
            set => localPosition = up_ is null ? value : Vector3.Scale(Turn(value - up_.position, up_.eulerAngles, -1), Vector3.Inverse(up_.lossyScale));
        }
        public Vector3 right => Turn(new Vector3(1, 0, 0), eulerAngles, 1);
        public Vector3 up => Turn(Vector3.up, eulerAngles, 1);
        public int childCount => children.Count;

        public void Rotate(Vector3 eulers) => euler += eulers;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        static float Wrap(float a) => (a % 360 + 360) % 360;

        // Turns v by the angles e (Z, then Y), or back again when sign is -1.
        internal static Vector3 Turn(Vector3 v, Vector3 e, int sign)
        {
            float z = e.z * sign * Mathf.Deg2Rad, y = e.y * sign * Mathf.Deg2Rad;
            if (sign > 0)
            {
                v = new Vector3(v.x * MathF.Cos(z) - v.y * MathF.Sin(z), v.x * MathF.Sin(z) + v.y * MathF.Cos(z), v.z);
            }
            v = new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, -v.x * MathF.Sin(y) + v.z * MathF.Cos(y));
            if (sign < 0)
            {
                v = new Vector3(v.x * MathF.Cos(z) - v.y * MathF.Sin(z), v.x * MathF.Sin(z) + v.y * MathF.Cos(z), v.z);
            }
            return v;
        }
    }

    // A UI transform: anchoredPosition3D is its place in the parent, the same placement as position.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }
}
