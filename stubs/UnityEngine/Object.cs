// Stand-in for the Unity engine: objects, game objects and components, written from what the
// game's scripts call and from ../shared/host.md. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original);
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // The root of the hierarchy is kept even when target is a child, while Unity only
            // accepts root objects and warns for others.
            go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Find(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Find(type).ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // The new() constraint requires a public parameterless constructor, which Unity's
            // CreateInstance does not require.
            return new T();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool keep;
        bool active = true;

        public Transform transform { get; private set; }
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
            }
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene
        {
            get { return !destroyed && !transform.root.gameObject.prefab; }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null)
                    AddComponent(require.m_Type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Engine.FillDefaults(component);
            components.Add(component);
            if (inScene && activeInHierarchy)
                Engine.Enable(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even if the object is inactive, while Unity
            // returns components found only on active objects.
            var found = GetComponent(typeof(T));
            if (found != null)
                return (T)(object)found;
            foreach (var child in transform.children)
            {
                if (!child.gameObject.activeInHierarchy)
                    continue;
                var inChild = child.gameObject.GetComponentInChildren<T>();
                if (inChild != null)
                    return inChild;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.OfType<MonoBehaviour>().ToArray())
            {
                var method = Engine.Method(component.GetType(), methodName);
                // A component without the method is skipped silently, while Unity's default
                // RequireReceiver option logs an error when no component receives the message.
                if (method == null)
                    continue;
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, while Unity throws for a tag
            // missing from the tag manager.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.inScene && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool isOn;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Engine.Method(GetType(), methodName);
            return StartCoroutine((System.Collections.IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutine(routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public Transform root { get { return parent == null ? this : parent.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 lossyScale
        {
            get
            {
                var s = parent == null ? Vector3.one : parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        // Rotation is about z alone, as in a 2D game.
        internal Vector3 TransformPoint(Vector3 local)
        {
            var s = lossyScale;
            var a = eulerAngles.z * Mathf.Deg2Rad;
            float x = local.x * s.x, y = local.y * s.y;
            return position + new Vector3(x * Mathf.Cos(a) - y * Mathf.Sin(a), x * Mathf.Sin(a) + y * Mathf.Cos(a), local.z * s.z);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            var s = lossyScale;
            var a = -eulerAngles.z * Mathf.Deg2Rad;
            var d = world - position;
            float x = d.x * Mathf.Cos(a) - d.y * Mathf.Sin(a), y = d.x * Mathf.Sin(a) + d.y * Mathf.Cos(a);
            return new Vector3(s.x == 0 ? 0 : x / s.x, s.y == 0 ? 0 : y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            // Angles are summed as given, with no wrapping, while Unity reports each Euler angle
            // within 0 to 360.
            get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var position = this.position;
            var angles = eulerAngles;
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
            // Only position and angles are restored, so world scale can change, while Unity also
            // keeps world scale when worldPositionStays is true.
            if (worldPositionStays)
            {
                this.position = position;
                eulerAngles = angles;
            }
            Engine.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            // Treats the pivot as the centre and sizeDelta as the full size, while Unity's rect
            // and anchoredPosition depend on pivot and anchors.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal object wait;
        internal int stamp;
        internal float resumeAt;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped, while Unity keeps them in the attribute's min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;

        public RequireComponent(Type type)
        {
            m_Type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
