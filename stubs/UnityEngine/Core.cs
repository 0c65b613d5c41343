// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy,
// math, time, input and logging. Only the members that the game's scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    /// <summary>
    /// Nothing adds the listed components in this stub, while Unity's RequireComponent adds them
    /// when the script is added.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type a, Type b, Type c) { } }

    public class Object
    {
        string m_Name = "";
        internal bool destroyed;
        public virtual string name { get => m_Name; set => m_Name = value; }
        internal virtual bool Alive => !destroyed;

        // A destroyed object tests false and equals null, as in the engine.
        public static implicit operator bool(Object o) => !(o is null) && o.Alive;
        public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Only a GameObject is ever destroyed when its time comes; a component passed here stays
        /// attached, whereas Unity removes it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Engine.time + t));

        public static GameObject Instantiate(GameObject original) => Clone(original, null);
        public static GameObject Instantiate(GameObject original, Transform parent) => Clone(original, parent);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Clone(original, null, false);
            clone.transform.position = position;
            // Only the z field of the rotation is read, as an angle in degrees; Unity applies the
            // whole rotation.
            clone.transform.eulerAngles = new Vector3(0, 0, rotation.z);
            Engine.Activate(clone);
            return clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.ActiveObjects().SelectMany(g => g.components.OfType<T>()).ToArray();

        // Copies the whole hierarchy; serialized fields are copied, arrays anew, and references
        // into the original's hierarchy are pointed at the clone's.
        static GameObject Clone(GameObject original, Transform parent, bool activate = true)
        {
            // Only arrays are copied anew; lists and other serializable objects stay shared with
            // the original here, while Unity copies those too.
            var map = new Dictionary<Object, Object>();
            var clone = CopyTree(original, parent, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                                f.SetValue(pair.Value, Remap(f.GetValue(c), map));
            if (activate) Engine.Activate(clone);
            return clone;
        }

        static GameObject CopyTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag, layer = o.layer };
            g.m_Active = o.m_Active;
            g.transform.Copy(o.transform, parent);
            map[o] = g;
            map[o.transform] = g.transform;
            foreach (var c in o.components.Where(c => !(c is Transform)))
                map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in o.transform.children.ToList())
                CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true, asset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.roots.Add(transform);
        }

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !asset && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            var wasActive = Engine.ActiveTree(this);
            m_Active = value;
            if (value) Engine.Activate(this);
            else Engine.Disable(wasActive);
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.m_GameObject = this;
            components.Add(c);
            return c;
        }

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        public T AddComponent<T>() where T : Component
        {
            var c = Attach((T)Activator.CreateInstance(typeof(T)));
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool Alive => !destroyed && (bool)m_GameObject;

        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// MonoBehaviour does not override this empty hook, so switching enabled runs neither
        /// OnEnable nor OnDisable here; Unity calls them.
        /// </summary>
        public bool enabled { get => m_Enabled; set { m_Enabled = value; EnabledChanged(); } }
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Call(this, methodName, time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(c => ReferenceEquals(c.owner, this) && c.method == methodName);
        /// <summary>
        /// Nothing is returned, and on an inactive object the routine is dropped without a word;
        /// Unity returns a Coroutine and logs an error.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Call(this, routine));
        public static void print(object message) => Debug.Log(message);
    }

    // Rotation is about z alone: the game is 2D.
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal float m_Angle;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => m_Parent;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        List<Transform> Siblings => m_Parent is null ? Engine.roots : m_Parent.children;
        public int GetSiblingIndex() => Siblings.IndexOf(this);

        float WorldAngle => m_Angle + (m_Parent is null ? 0 : m_Parent.WorldAngle);
        internal Vector3 LossyScale => m_Parent is null ? localScale : Vector3.Scale(localScale, m_Parent.LossyScale);

        public Vector3 position
        {
            get => m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, ((WorldAngle % 360) + 360) % 360);
            set => m_Angle = value.z - (m_Parent is null ? 0 : m_Parent.WorldAngle);
        }
        /// <summary>
        /// z holds the world angle in degrees, not a quaternion component as in Unity.
        /// </summary>
        public Quaternion rotation => new Quaternion { z = WorldAngle };
        public Vector3 up => Vector3.Rotate(Vector3.up, WorldAngle);

        internal Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + Vector3.Rotate(Vector3.Scale(localScale, p), m_Angle);
            return m_Parent is null ? v : m_Parent.TransformPoint(v);
        }
        Vector3 InverseTransformPoint(Vector3 w)
        {
            var r = Vector3.Rotate((m_Parent is null ? w : m_Parent.InverseTransformPoint(w)) - localPosition, -m_Angle);
            return Vector3.Scale(r, new Vector3(Inv(localScale.x), Inv(localScale.y), Inv(localScale.z)));
        }
        static float Inv(float s) => s == 0 ? 0 : 1 / s;

        // Keeps the world position, angle and scale, as the engine does.
        public void SetParent(Transform p)
        {
            var (pos, angle, scale) = (position, WorldAngle, LossyScale);
            Siblings.Remove(this);
            m_Parent = p;
            Siblings.Add(this);
            position = pos;
            eulerAngles = new Vector3(0, 0, angle);
            localScale = p is null ? scale : Vector3.Scale(scale, new Vector3(Inv(p.LossyScale.x), Inv(p.LossyScale.y), Inv(p.LossyScale.z)));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Only the sign of axis.z is read, so any axis counts as forward or back; Unity turns
            // about the given axis.
            if (axis.z < 0) angle = -angle;
            position = point + Vector3.Rotate(position - point, angle);
            m_Angle += angle;
        }

        internal void Copy(Transform o, Transform p)
        {
            (localPosition, m_Angle, localScale) = (o.localPosition, o.m_Angle, o.localScale);
            if (p is null) return;
            Engine.roots.Remove(this);
            m_Parent = p;
            p.children.Add(this);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            var m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
        }
        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            float r = degrees * MathF.PI / 180, c = MathF.Cos(r), s = MathF.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        internal float z;
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color blue => new Color(0, 0, 1);
        /// <summary>
        /// Exact comparison; Unity's Color == also calls nearly equal colors equal.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
        /// <summary>
        /// t is not clamped, so t = 2 from black to white gives (2, 2, 2, 1); Unity's Color.Lerp
        /// clamps t to 0..1.
        /// </summary>
        internal static Color Lerp(Color x, Color y, float t) =>
            new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Only Default is known; Unity also gives the numbers of its other built-in layers, such
        /// as UI, and of project layers.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : -1;
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    // One generator with a fixed seed, so runs repeat.
    public static class Random
    {
        static System.Random rng = new System.Random(1);
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// max itself never comes back, as NextDouble stays below 1; Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s of game time; in Unity deltaTime is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime => Engine.dt;
        public static float time => (float)Engine.time;
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.loadTime);
    }

    public static class Input
    {
        /// <summary>
        /// Any button but 0 always reads false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.tap;
    }

    // The player's log: one line to standard error.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
