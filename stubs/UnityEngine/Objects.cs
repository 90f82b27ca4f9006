// Stand-in for the Unity engine's object model (UnityEngine): not the engine, only the members this
// project calls. GameObjects live in Engine's registry; Engine runs their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine keeps. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components of the live, active GameObjects, in the order they were added.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.LiveComponents().OfType<T>().ToArray();
        }

        /// <summary>
        /// There are no scene loads here, so every object already lives until the engine restarts.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        internal IEnumerable<Component> Components
        {
            get { return components; }
        }

        /// <summary>
        /// Creates T even where its constructor is protected, and calls its Awake at once.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            Engine.Added(component);
            Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Calls the method of that name on every component of this object that has one.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToList())
            {
                Engine.Send(component, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => !o.destroyed && o.activeSelf && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield at once; the loop resumes it from then on.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Animator : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parent;

        internal Transform()
        {
            forward = new Vector3(0, 0, 1);
        }

        public Vector3 position { get; set; }

        /// <summary>
        /// The direction the object faces, turned by LookAt and RotateAround.
        /// </summary>
        public Vector3 forward { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            forward = (worldPosition - position).normalized;
        }

        /// <summary>
        /// Turns the position about the axis through point, and the facing with it, by angle degrees.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            position = point + Rotate(position - point, axis.normalized, angle);
            forward = Rotate(forward, axis.normalized, angle);
        }

        private static Vector3 Rotate(Vector3 v, Vector3 k, float degrees)
        {
            float radians = degrees * (float)Math.PI / 180f;
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);
            return v * cos + Vector3.Cross(k, v) * sin + k * (Vector3.Dot(k, v) * (1 - cos));
        }
    }
}
