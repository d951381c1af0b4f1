// Stand-in for the engine (UnityEngine): the object model. Object (with the engine's null rules
// for destroyed objects), GameObject and its components, Component, Behaviour and MonoBehaviour
// (coroutines and repeated invokes), Instantiate, Destroy and the object searches.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            if (!aLive || !bLive)
                return !aLive && !bLive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Unlike Unity, whose ToString adds the type in brackets after the name, this gives the
        /// bare name, or null when no name was set.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
                Engine.pendingDestroys.Add(obj);
        }

        /// <summary>Keeps the root of this object's hierarchy when another scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go)
                go.transform.root.gameObject.kept = true;
        }

        /// <summary>The first component of type T on an active object of the loaded scenes.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                    if (c is T t && c)
                        return t;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = Engine.GameObjectOf(original).transform;
            return Spawn(original, null, true, source.position, source.rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Spawn(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Spawn(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Spawn(original, parent, true, position, rotation);
        }

        /// <summary>Clones the object's hierarchy, places it, then wakes its scripts.</summary>
        static T Spawn<T>(T original, Transform parent, bool inWorld, Vector3 position, Quaternion rotation) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Engine.Clone(Engine.GameObjectOf(original), map);
            clone.transform.SetParent(parent, false);
            if (inWorld)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            Engine.Refresh(clone);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>A blank stand-in for a scene reference that the sources do not hold.</summary>
        internal bool placeholder;
        internal bool kept;
        /// <summary>A prefab or other asset: outside the scenes, so no scene load destroys it, no
        /// search finds it and its scripts do not run; its clones are scene objects.</summary>
        internal bool asset;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.go = this;
            t.name = name;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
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
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour)
                Engine.Refresh(this);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && c)
                    return c;
            if (type == typeof(RectTransform))
                return transform.ToRect();
            // Unlike Unity, whose GetComponent never adds a component, a placeholder object gains
            // an engine component of the requested type when it has none, so such lookups on it do
            // not give null.
            if (placeholder && Engine.IsEngineType(type) && typeof(Component).IsAssignableFrom(type))
                return AddComponent(type);
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t && c)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            Component c = FindInChildren(typeof(T));
            if (c == null && placeholder && Engine.IsEngineType(typeof(T)))
                c = GetComponent(typeof(T));
            return (T)(object)c;
        }

        Component FindInChildren(Type type)
        {
            if (!activeInHierarchy)
                return null;
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && c)
                    return c;
            foreach (Transform child in transform.children)
            {
                Component c = child.gameObject.FindInChildren(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined just matches nothing here, whereas Unity throws for an
            // undefined tag.
            return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy && go).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour)
                    Engine.Refresh(go);
            }
        }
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

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;
        internal Func<bool> waitFor;
        internal string methodName;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Invocation> invocations = new List<Invocation>();

        internal sealed class Invocation
        {
            internal string method;
            internal double next;
            internal float rate;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.stack.Push(routine);
            coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            System.Reflection.MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, null));
            if (c != null)
                c.methodName = methodName;
            return c;
        }

        /// <summary>Stops the coroutines of this script that were started by that name.</summary>
        public void StopCoroutine(string methodName)
        {
            coroutines.FindAll(c => c.methodName == methodName).ForEach(c => c.done = true);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines)
                c.done = true;
            coroutines.Clear();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { method = methodName, next = Time.now + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            invocations.Clear();
        }
    }
}
