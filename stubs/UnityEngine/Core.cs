// Stand-in for UnityEngine's object model: Object (with Unity's == null after Destroy), GameObject,
// Component, Behaviour, MonoBehaviour (messages, coroutines), Transform (hierarchy, world space).
// Only the members the scripts call, with Unity's behaviour where a job depends on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        static int nextId;
        readonly int id = ++nextId;

        public virtual string name { get; set; }

        internal virtual void MarkDestroyed() { destroyed = true; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o == null) return false;
            return this == o;
        }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroyed at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (!Engine.toDestroy.Contains(obj)) Engine.toDestroy.Add(obj);
        }

        /// <summary>
        /// An empty body that keeps and moves nothing, while Unity moves the object to a scene that
        /// survives the loading of a new one.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject;
            if (go != null) return Cloner.Clone(go, null) as T;
            Component c = original as Component;
            if (c != null)
            {
                GameObject clone = Cloner.Clone(c.gameObject, null);
                return clone.GetComponent(c.GetType()) as T;
            }
            throw new ArgumentException("Instantiate takes a GameObject or a Component");
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original);
            Transform t = clone is GameObject ? (clone as GameObject).transform : (clone as Component).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.ComponentsArray())
                {
                    T t = c as T;
                    if (t != null && !c.destroyed) return t;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;
        string objectName;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            objectName = name;
            Transform t = new Transform();
            t.owner = this;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public override string name { get { return objectName; } set { objectName = value; } }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal Component[] ComponentsArray() { return components.ToArray(); }
        internal void AttachQuietly(Component c) { components.Add(c); }
        internal void SetActiveQuietly(bool value) { active = value; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            // Only Awake runs on activation, and OnBecameInactive sends no message, while Unity
            // also sends OnEnable on activation and OnDisable on deactivation to each enabled
            // behaviour.
            if (now) OnBecameActive();
            else OnBecameInactive();
        }

        void OnBecameActive()
        {
            if (Engine.Loading) return;
            RunAwake();
            foreach (Component c in ComponentsArray())
            {
                Animator an = c as Animator;
                if (an != null) an.Rebind();
            }
            foreach (Transform child in transform.ChildrenArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.OnBecameActive();
            }
        }

        void OnBecameInactive()
        {
            foreach (Component c in ComponentsArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
                AudioSource au = c as AudioSource;
                if (au != null) au.Stop();
            }
            foreach (Transform child in transform.ChildrenArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.OnBecameInactive();
            }
        }

        /// <summary>Awake on this object's behaviours (once each) and on its active children.</summary>
        internal void RunAwake()
        {
            foreach (Component c in ComponentsArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed) mb.RunAwake();
            }
            foreach (Transform child in transform.ChildrenArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.RunAwake();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            // Only Awake is sent, while Unity sends OnEnable right after Awake for a new enabled
            // behaviour on an active object.
            if (mb != null && !Engine.Loading && activeInHierarchy) mb.RunAwake();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                if (mb.awoken) mb.RunMessage("OnDestroy");
            }
            components.Remove(c);
            c.MarkDestroyed();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.objectName == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.ChildrenArray()) child.gameObject.DestroyNow();
            foreach (Component c in ComponentsArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.StopAllCoroutines();
                    if (mb.awoken) Engine.Guard(() => mb.RunMessage("OnDestroy"));
                }
            }
            transform.SetParent(null, true);
            MarkDestroyed();
        }

        internal override void MarkDestroyed()
        {
            destroyed = true;
            active = false;
            foreach (Component c in components) c.MarkDestroyed();
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so turning it on or off sends no OnEnable or OnDisable, which Unity sends
        /// when the property changes on an active object.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return !destroyed && enabled && owner.activeInHierarchy; } }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float until;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        internal void RunAwake()
        {
            if (awoken) return;
            awoken = true;
            RunMessage("Awake");
        }

        internal void RunStart()
        {
            if (started) return;
            started = true;
            RunMessage("Start");
        }

        static MethodInfo Find(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo m;
            lock (messages)
            {
                if (messages.TryGetValue(key, out m)) return m;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == message) { m = mi; break; }
                    }
                    if (m != null) break;
                }
                messages[key] = m;
            }
            return m;
        }

        /// <summary>Calls a Unity message (Awake, Start, Update, ...) if the script has it; errors are caught.</summary>
        internal void RunMessage(string message, params object[] args)
        {
            MethodInfo m = Find(GetType(), message);
            if (m == null) return;
            object[] a = m.GetParameters().Length == 0 ? null : args;
            Engine.Guard(() =>
            {
                try { m.Invoke(this, a); }
                catch (TargetInvocationException e) { throw Unwrap(e); }
            });
        }

        internal static Exception Unwrap(TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            return e.InnerException;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Engine.Print("warning: Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || destroyed) continue;
                if (!Ready(co)) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waiting;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= co.until;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.until;
            WWW www = w as WWW;
            if (www != null) return www.isDone;
            Coroutine inner = w as Coroutine;
            if (inner != null) return inner.done;
            return true;
        }

        void Advance(Coroutine co)
        {
            co.waiting = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                bool failed = false;
                Engine.Guard(() =>
                {
                    try { more = top.MoveNext(); }
                    catch { failed = true; throw; }
                });
                if (failed) { co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) co.until = Time.time + ws.seconds;
                WaitForSecondsRealtime wr = y as WaitForSecondsRealtime;
                if (wr != null) co.until = Time.realtimeSinceStartup + wr.seconds;
                co.waiting = y;
                return;
            }
            co.done = true;
        }
    }

    public class Transform : Component
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform[] ChildrenArray() { return children.ToArray(); }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    /// <summary>Instantiate: clones a tree with its components; references into the tree lead to the clone.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = original.transform.position;
            clone.transform.localRotation = original.transform.rotation;
            clone.transform.localScale = original.transform.lossyScale;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component src = pair.Key as Component;
                if (src != null && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            if (!Engine.Loading && clone.activeInHierarchy) clone.RunAwake();
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.ComponentsArray())
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.owner = dst;
                dst.AttachQuietly(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.ChildrenArray())
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(dst.transform, false);
            }
            dst.SetActiveQuietly(src.activeSelf);
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool script = src.GetType().Assembly != typeof(Cloner).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    if (script && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // UnityEvent fields are skipped, so the clone keeps the empty events its own
                    // constructor made, while Unity copies an event's persistent listeners to the
                    // clone.
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
            Behaviour b = src as Behaviour;
            if (b != null) ((Behaviour)dst).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Array arr = value as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // A plain class value is returned as is, so the original and the clone share one
            // instance, while Unity gives the clone its own copy of a serializable class field.
            return value;
        }
    }
}
