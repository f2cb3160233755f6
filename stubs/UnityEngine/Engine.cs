// Stand-in for the Unity engine: the player loop that a host drives (frames, lifecycle, coroutines,
// physics step, clones, scenes), written from ../shared/host.md. A host builds scenes in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What Unity does for the scripts: the host calls Frame to run one frame, and uses the rest to
    /// build a scene as a scene file would.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<int, string> layers = new Dictionary<int, string>();
        internal static readonly Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();
        internal static readonly Dictionary<KeyCode, int> keysUp = new Dictionary<KeyCode, int>();
        static int phase = 9;

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Runs one frame of the given length, in seconds.</summary>
        public static void Frame(float length = 0.02f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = length;
            Time.realtimeSinceStartup += length;
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;

            phase = 1;
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
            {
                foreach (var b in pending.Where(Runs))
                {
                    b.started = true;
                    // A Start that returns IEnumerator only has its enumerator made and dropped
                    // here, so its body never runs, whereas Unity runs such a Start as a
                    // coroutine.
                    Call(b, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                phase = 2;
                // While time runs, each frame gets one FixedUpdate and one physics step of
                // Time.deltaTime, whereas Unity runs FixedUpdate zero or more times per frame at
                // Time.fixedDeltaTime.
                CallAll("FixedUpdate");
                foreach (var body in Find(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToList())
                    body.Step(Time.deltaTime);
                phase = 3;
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            phase = 4;
            CallAll("Update");
            phase = 5;
            Resume(c => !(c.wait is WaitForFixedUpdate || c.wait is WaitForEndOfFrame) && c.stamp < Time.frameCount * 10 && Time.time >= c.resumeAt);
            phase = 6;
            DG.Tweening.DOTween.Step(Time.deltaTime, length);
            phase = 7;
            CallAll("LateUpdate");
            phase = 8;
            Resume(c => c.wait is WaitForEndOfFrame);
            phase = 9;
        }

        /// <summary>Runs frames of the given length for the given time.</summary>
        public static void Run(float seconds, float length = 0.02f)
        {
            for (float t = 0; t < seconds - length / 2; t += length)
                Frame(length);
        }

        /// <summary>A game object kept outside the scene, as a prefab: no lifecycle, not found.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name, components.Where(t => typeof(Transform).IsAssignableFrom(t)).ToArray());
            go.prefab = true;
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                go.AddComponent(type);
            return go;
        }

        /// <summary>Makes an asset loadable with Resources.Load(path).</summary>
        public static void AddResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        internal static Object Resource(string path, Type type)
        {
            Object asset;
            return resources.TryGetValue(path, out asset) && type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Names a layer, as Unity's project settings do.</summary>
        public static void SetLayerName(int layer, string name)
        {
            layers[layer] = name;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown[key] = Time.frameCount;
        }

        public static void ReleaseKey(KeyCode key)
        {
            keysUp[key] = Time.frameCount;
        }

        /// <summary>A fresh start of the player: every object is dropped without callbacks.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            resources.Clear();
            keysDown.Clear();
            keysUp.Clear();
            Time.timeScale = 1;
            Physics2D.gravity = new Vector2(0, -9.81f);
            SceneManager.Reset();
            DG.Tweening.DOTween.Clear();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        static void CallAll(string name)
        {
            foreach (var b in Behaviours().Where(b => b.started && b.enabled))
            {
                if (Runs(b) && b.enabled)
                    Call(b, name);
            }
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            return objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components)
                .Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToList();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo method;
            if (methods.TryGetValue((type, name), out method))
                return method;
            for (var t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name);
            methods[(type, name)] = method;
            return method;
        }

        static object Call(MonoBehaviour b, string name)
        {
            var method = Method(b.GetType(), name);
            if (method == null || method.GetParameters().Length != 0)
                return null;
            try
            {
                return method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a script's message leaves Frame with its original stack and
                // ends the frame there, whereas Unity logs it and carries on with the other
                // scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var o in Tree(child.gameObject))
                    yield return o;
            }
        }

        /// <summary>Brings each behaviour of the tree in line with its object: Awake and OnEnable
        /// when it runs in the scene, OnDisable and its coroutines stopped when it no longer does.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (var go in Tree(root).ToList())
            {
                foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (Runs(c))
                        Enable(c);
                    else
                        Disable(c);
                }
            }
        }

        internal static void Enable(Component component)
        {
            var b = component as MonoBehaviour;
            if (b == null || !Runs(b))
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (Runs(b) && b.enabled && !b.isOn)
            {
                b.isOn = true;
                Call(b, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour b)
        {
            coroutines.RemoveAll(c => c.owner == (object)b);
            if (!b.isOn)
                return;
            b.isOn = false;
            Call(b, "OnDisable");
        }

        /// <summary>
        /// Works at once: OnDisable and, for awoken behaviours, OnDestroy run and the objects leave
        /// the scene during this call, whereas Unity's Object.Destroy holds the object until after
        /// the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            var go = obj as GameObject;
            if (go == null)
            {
                var component = (Component)obj;
                if (component is MonoBehaviour)
                    End((MonoBehaviour)component);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            foreach (var o in Tree(go).ToList())
            {
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                    End(b);
                o.destroyed = true;
                foreach (var c in o.components)
                    c.destroyed = true;
                objects.Remove(o);
            }
        }

        static void End(MonoBehaviour b)
        {
            Disable(b);
            if (b.awoken)
                Call(b, "OnDestroy");
        }

        internal static void UnloadScene()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && o.inScene && !o.keep).ToList())
                Destroy(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!Runs(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.stamp = Time.frameCount * 10 + phase;
            var seconds = c.wait as WaitForSeconds;
            c.resumeAt = seconds == null ? 0 : Time.time + seconds.seconds;
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            int now = Time.frameCount * 10 + phase;
            foreach (var c in coroutines.Where(c => c.stamp < now && due(c)).ToList())
            {
                if (coroutines.Contains(c) && Runs(c.owner))
                    Step(c);
            }
        }

        /// <summary>Instantiate: clones the object's tree; references inside it point at the clones.</summary>
        internal static Object Clone(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(source, map);
            copy.prefab = true;
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, typeof(Component), map);
            }
            copy.name = source.name + "(Clone)";
            copy.prefab = false;
            Refresh(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var rect = source.transform as RectTransform;
            var copy = rect != null ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.prefab = true;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            if (rect != null)
                ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                component.gameObject = copy;
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.prefab = false;
                childCopy.transform.SetParent(copy.transform, false);
            }
            if (!source.activeSelf)
                copy.SetActive(false);
            return copy;
        }

        static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != stop && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (var field in t.GetFields(Declared).Where(f => engine || Serialized(f)))
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        // The fields Unity's serializer keeps: public or [SerializeField], not readonly or [NonSerialized].
        static bool Serialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            object copy;
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
                return value;
            if (map.TryGetValue(value, out copy))
                return copy;
            if (value is Object)
                return value;
            var array = value as Array;
            if (array != null)
            {
                var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                return newArray;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    newList.Add(CopyValue(item, map));
                return newList;
            }
            // Only serializable classes declared in Engine's own assembly are copied deep; one
            // from another assembly stays shared between original and clone, whereas Unity's
            // Instantiate gives the clone its own copy of every serialized [Serializable] value.
            if (!value.GetType().IsSerializable || value.GetType().Assembly != typeof(Engine).Assembly)
                return value;
            copy = Activator.CreateInstance(value.GetType(), true);
            map[value] = copy;
            CopyFields(value, copy, typeof(object), map);
            return copy;
        }

        /// <summary>As Unity's serializer does, a component's serialized fields start non-null:
        /// strings empty, arrays and lists empty, serializable classes and events new.</summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            for (var t = target.GetType(); t != null && depth < 7; t = t.BaseType)
            {
                if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
                    break;
                foreach (var field in t.GetFields(Declared))
                {
                    if (!Serialized(field) || field.GetValue(target) != null)
                        continue;
                    var type = field.FieldType;
                    if (type == typeof(string))
                        field.SetValue(target, "");
                    else if (type.IsArray)
                        field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                        field.SetValue(target, Activator.CreateInstance(type));
                    else if (typeof(UnityEventBase).IsAssignableFrom(type) || (type.IsSerializable && type.IsClass && !type.IsAbstract
                        && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null))
                    {
                        var value = Activator.CreateInstance(type);
                        FillDefaults(value, depth + 1);
                        field.SetValue(target, value);
                    }
                }
            }
        }
    }
}
