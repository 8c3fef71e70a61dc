// A stand-in for the Unity engine: objects, their components and the scripts' base class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool Destroyed => false;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Missing(a) ? Missing(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Missing(o);
        static bool Missing(Object o) => ReferenceEquals(o, null) || o.Destroyed;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies an object with its components and their field values, and wakes the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (var component in original.components)
            {
                copy.Add((Component)component.MemberwiseClone());
            }
            copy.transform.position = position;
            copy.Wake();
            return copy;
        }

        /// <summary>
        /// The object leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
        public static T FindObjectOfType<T>() where T : Component => Engine.Live<T>().FirstOrDefault();
        public static T FindAnyObjectByType<T>() where T : Component => FindObjectOfType<T>();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        internal override bool Destroyed => destroyed;

        /// <summary>
        /// Adds a component and wakes it, or, while a scene is built, leaves waking to the load.
        /// A RectTransform takes the place of the Transform.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = Add(new T());
            if (!Engine.loading)
            {
                component.Wake();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            if (component is Transform transform)
            {
                components.Remove(this.transform);
                this.transform = transform;
            }
            components.Add(component);
            return component;
        }

        internal void Wake() => components.ToList().ForEach(c => c.Wake());
    }

    public class Component : Object
    {
        GameObject owner;

        // As in Unity, a destroyed component's object can't be reached.
        public GameObject gameObject
        {
            get => Destroyed ? throw new InvalidOperationException("The object has been destroyed.") : owner;
            internal set => owner = value;
        }
        public Transform transform => gameObject.transform;
        internal override bool Destroyed => owner.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Wake() { }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localPosition { get => position; set => position = value; }

        public void Translate(Vector3 translation) => position += translation;
    }

    public class RectTransform : Transform { }

    /// <summary>
    /// Awake, Start, Update, OnTriggerEnter2D and the targets of Invoke are found by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        /// <summary>
        /// Calls the method after time seconds, then every repeatRate seconds; a rate of 0 calls once.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invocations.Add(new Engine.Invocation { target = this, method = methodName, at = Time.time + time, rate = repeatRate });
        }

        public bool IsInvoking(string methodName) => Engine.invocations.Any(c => c.target == this && c.method == methodName);

        public static void print(object message) => Console.WriteLine(message);

        internal override void Wake() => Call("Awake");

        internal void Call(string method, params object[] arguments)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public class ScriptableObject : Object { }

    public class Texture2D : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    /// <summary>
    /// A box of the given size around the transform's position.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2f < size.x + other.size.x && Math.Abs(a.y - b.y) * 2f < size.y + other.size.y;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest active collider box that the ray meets; a box that holds the origin is met at 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            var hit = new RaycastHit2D();
            foreach (var collider in Engine.Live<Collider2D>())
            {
                Vector2 center = collider.transform.position;
                float near = 0f, far = float.MaxValue;
                if (Slab(origin.x, direction.x / length, center.x, collider.size.x, ref near, ref far)
                    && Slab(origin.y, direction.y / length, center.y, collider.size.y, ref near, ref far)
                    && (!hit || near < hit.distance))
                {
                    hit = new RaycastHit2D { transform = collider.transform, distance = near };
                }
            }
            return hit;
        }

        // Narrows the ray's stretch inside the box to where it lies between the box's sides on one axis.
        static bool Slab(float origin, float direction, float center, float size, ref float near, ref float far)
        {
            float low = center - size / 2f, high = center + size / 2f;
            if (direction == 0f)
            {
                return origin >= low && origin <= high;
            }
            float a = (low - origin) / direction, b = (high - origin) / direction;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }
}
