// Stand-in for the Unity engine: objects, components, the hierarchy and its messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = a, aliveB = b;
            if (!aliveA || !aliveB) return aliveA == aliveB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name here; Unity's ToString appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>
        /// In this stub, anything other than a GameObject or a Component fails the cast in Clone
        /// and throws InvalidCastException; Unity also clones other Objects, such as
        /// ScriptableObjects.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Clone(original); }

        /// <summary>
        /// Tears the object down at once, sending OnDisable and OnDestroy; Unity delays the
        /// destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject) Runtime.DestroyGameObject((GameObject)obj);
            else if (obj is Component) Runtime.DestroyComponent((Component)obj);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>The active ones, in the order they were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Runtime.All.ToArray().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>().Where(c => c)).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Runtime.All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is T && c) return (T)(Object)c;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        private bool active = true;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Runtime.All.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Runtime.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.type) == null) AddComponent(req.type);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) Runtime.RefreshBehaviour((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && c) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (c is T && c) list.Add((T)(object)c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Collect(list, includeInactive);
        }

        public static GameObject Find(string name)
        {
            // Matches whole names only; Unity treats a string containing '/' as a path through the
            // hierarchy.
            return Runtime.All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public BoxCollider collider { get { return GetComponent<BoxCollider>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Keeps the world position, as Unity does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            // Only the world position is restored, and local scale and rotation keep their values;
            // Unity's SetParent also keeps the world rotation and scale.
            position = world;
            Runtime.Refresh(gameObject);
        }

        internal void SetParentLocal(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // Here localRotation plays no part in position, unlike Unity, where a parent's
            // rotation turns the child's offset.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour) Runtime.RefreshBehaviour((MonoBehaviour)this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool isAwake, isLive, started;

        /// <summary>
        /// This stub starts the coroutine even on an inactive GameObject; Unity refuses and logs an
        /// error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Runtime.Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Runtime.Coroutines.Where(c => c.Routine == routine).ToArray()) c.Stop();
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null) coroutine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Runtime.Coroutines.Where(c => c.Owner == this).ToArray()) c.Stop();
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private float waitSeconds;
        private Coroutine waitFor;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
            Runtime.Coroutines.Remove(this);
        }

        /// <summary>Runs to the next yield that waits.</summary>
        internal void Step()
        {
            while (!Done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator) { stack.Push((IEnumerator)current); continue; }
                if (current is WaitForSeconds) waitSeconds = ((WaitForSeconds)current).Seconds;
                if (current is Coroutine) waitFor = (Coroutine)current;
                return;
            }
        }

        /// <summary>One frame of waiting.</summary>
        internal void Tick()
        {
            if (waitFor != null)
            {
                if (!waitFor.Done) return;
                waitFor = null;
            }
            if (waitSeconds > 0)
            {
                waitSeconds -= Time.deltaTime;
                if (waitSeconds > 0) return;
            }
            Step();
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>Unity's part behind the scenes: messages, activation, cloning, destruction.</summary>
    internal static class Runtime
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static bool Loading;
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>Calls a message; the most derived declaration wins, private or not.</summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            string key = type.FullName + ":" + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(mb, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour) RefreshBehaviour((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (Loading || mb.destroyed) return;
            GameObject go = mb.gameObject;
            if (go.activeInHierarchy && !mb.isAwake)
            {
                mb.isAwake = true;
                Send(mb, "Awake");
            }
            bool live = go.activeInHierarchy && mb.enabled && !mb.destroyed;
            if (live && !mb.isLive)
            {
                mb.isLive = true;
                Send(mb, "OnEnable");
            }
            else if (!live && mb.isLive)
            {
                mb.isLive = false;
                Send(mb, "OnDisable");
                if (!go.activeInHierarchy) mb.StopAllCoroutines();
            }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return All.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
        }

        internal static void DestroyGameObject(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.destroyed = true;
            All.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.isLive) { mb.isLive = false; Send(mb, "OnDisable"); }
                mb.StopAllCoroutines();
                if (mb.isAwake) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static Object Clone(Object original)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            }
            Refresh(copy);
            return component != null ? map[component] : copy;
        }

        private static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            if (parent != null) copy.transform.SetParentLocal(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CopyObjects(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Copies the serialized fields: public or [SerializeField], no delegates.</summary>
        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Unity skips fields marked NonSerialized, but this copy does not check that
                    // attribute, so such public fields are copied too.
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object obj = value as Object;
            if (obj != null) return map.ContainsKey(obj) ? map[obj] : obj;
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // Other types come back as the same reference, so a non-serializable class instance is
            // shared by the original and the clone; Unity does not serialize such fields, so its
            // clone keeps the field's initial value.
            return value;
        }
    }
}
