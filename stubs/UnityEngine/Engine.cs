// Stand-in for the engine (UnityEngine): the player loop. One entry, Engine.Frame, runs a frame
// as the engine does: network pump, FixedUpdate steps for the time elapsed, Update, coroutines
// and repeated invokes, then the destroys and scene loads asked for during the frame. Script
// messages (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy) are found by name,
// private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedPending;
        /// <summary>While a scene is built its scripts wait for their references before they wake.</summary>
        internal static bool building;

        /// <summary>Runs first in every frame: the networking stand-in hands its messages on here.</summary>
        public static Action networkPump;
        public static bool quitRequested;

        public static void Frame(float deltaTime)
        {
            networkPump?.Invoke();
            Time.frameCount++;
            Time.now += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            // Set to the raw frame time with no smoothing, unlike the engine, which averages over
            // recent frames.
            Time.smoothDeltaTime = deltaTime;
            fixedPending += deltaTime;
            // No cap applies: a long deltaTime runs as many FixedUpdate steps as fit in it. The
            // engine limits this catch-up by Time.maximumDeltaTime.
            while (fixedPending >= Time.fixedDeltaTime - 1e-6)
            {
                fixedPending -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each(b => Send(b, "FixedUpdate"));
            }
            Time.deltaTime = deltaTime;
            Each(b => Send(b, "Update"));
            // Coroutines and invokes only advance for live scripts, so a disabled script's are
            // paused here. The engine keeps running a disabled script's coroutines and stops them
            // only when its object is deactivated or the script is destroyed.
            Each(RunCoroutines);
            foreach (Object o in pendingDestroys.ToArray())
                DestroyNow(o);
            pendingDestroys.Clear();
            SceneManagement.SceneManager.LoadPending();
            Input.keysDown.Clear();
        }

        /// <summary>Calls action on every live script, after its Start if it has not had one.</summary>
        static void Each(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.live && !b.destroyed)
                    {
                        if (!b.started)
                        {
                            b.started = true;
                            Send(b, "Start");
                        }
                        if (b.live && !b.destroyed)
                            action(b);
                    }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a script message; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(b, null);
                if (result is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Brings the scripts of go's hierarchy in line with its active and enabled state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || !go || go.asset)
                return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed)
                    continue;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                    active = go.activeInHierarchy;
                }
                if (active && b.enabled && !b.live && !b.destroyed)
                {
                    b.live = true;
                    Send(b, "OnEnable");
                }
                else if ((!active || !b.enabled) && b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                if (!active)
                    b.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        static void RunCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in b.coroutines.ToArray())
                Step(c);
            b.coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour.Invocation i in b.invocations.ToArray())
            {
                while (i.next <= Time.now + 1e-6 && b.invocations.Contains(i) && b.live)
                {
                    if (i.rate > 0)
                        i.next += i.rate;
                    else
                        b.invocations.Remove(i);
                    Send(b, i.method);
                }
            }
        }

        /// <summary>Runs a coroutine on to its next wait: null (a frame), WaitForSeconds, a nested
        /// IEnumerator (run in place), a Coroutine or an AsyncOperation (until done).</summary>
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (Time.frameCount < c.resumeFrame || Time.now + 1e-6 < c.resumeTime || c.waitFor != null && !c.waitFor())
                    return;
                c.waitFor = null;
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                // Any other yielded value only waits for the next frame. The engine times some
                // instructions otherwise: it resumes WaitForEndOfFrame later in the same frame and
                // WaitForFixedUpdate after the next physics step.
                c.resumeFrame = Time.frameCount + 1;
                if (yielded is WaitForSeconds wait)
                    c.resumeTime = Time.now + wait.seconds;
                else if (yielded is Coroutine other)
                    c.waitFor = () => other.done;
                else if (yielded is AsyncOperation operation)
                    c.waitFor = () => operation.isDone;
                return;
            }
        }

        static void DestroyNow(Object o)
        {
            if (!o)
                return;
            if (o is GameObject go)
            {
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                DestroyTree(go);
            }
            else if (o is MonoBehaviour b)
            {
                Retire(b);
                b.gameObject.components.Remove(b);
            }
            else if (o is Component c && !(o is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                    Retire(b);
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Retire(MonoBehaviour b)
        {
            if (b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (b.awoken)
                Send(b, "OnDestroy");
            b.StopAllCoroutines();
            b.CancelInvoke();
            b.destroyed = true;
        }

        /// <summary>Destroys every object of the loaded scenes, those kept across loads included.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            pendingDestroys.Clear();
            quitRequested = false;
        }

        /// <summary>Destroys the loaded scene's objects but those kept, builds the next one, gives
        /// its scripts their placeholder references, then wakes them.</summary>
        internal static void BuildScene(Action build)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.kept)
                    DestroyNow(go);
            Time.timeSinceLevelLoad = 0;
            int first = objects.Count;
            building = true;
            try
            {
                build();
                for (int i = first; i < objects.Count; i++)
                    foreach (Component c in objects[i].components.ToArray())
                        if (c is MonoBehaviour b)
                            Placeholders.Fill(b);
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
                if (go.transform.parent == null)
                    Refresh(go);
        }

        internal static GameObject MakeAsset(GameObject go)
        {
            go.placeholder = true;
            go.asset = true;
            objects.Remove(go);
            return go;
        }

        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? ((Component)o).gameObject;
        }

        /// <summary>Engine types are those of the engine's namespaces: a placeholder grows them, never a script.</summary>
        internal static bool IsEngineType(Type type)
        {
            return type.Namespace != null && type.Namespace.StartsWith("UnityEngine") && !type.IsAbstract
                && !typeof(MonoBehaviour).IsAssignableFrom(type);
        }

        /// <summary>Clones source's hierarchy: the objects, their components and their fields, with
        /// references to the source's own parts pointed at the clone's.</summary>
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            List<Component> made = new List<Component>();
            GameObject root = CloneTree(source, map, made);
            foreach (Component c in made)
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            return root;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject clone = new GameObject(map.Count == 0 ? source.name + "(Clone)" : source.name);
            clone.active = source.active;
            clone.placeholder = source.placeholder;
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            if (source.transform is RectTransform)
                clone.transform.ToRect();
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            CopyFields(source.transform, clone.transform, typeof(Transform));
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = clone;
                copy.name = clone.name;
                CopyFields(c, copy, typeof(Component));
                clone.components.Add(copy);
                map[c] = copy;
                made.Add(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map, made);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        /// <summary>Copies the fields the engine serialises: all of an engine component's own, a
        /// script's public and [SerializeField] ones.</summary>
        static void CopyFields(Component from, Component to, Type stop)
        {
            bool script = from is MonoBehaviour;
            for (Type t = from.GetType(); t != stop && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!script || Placeholders.Serialized(f))
                        f.SetValue(to, f.GetValue(from));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            // A UnityEvent field becomes a new empty event, so the clone loses the listeners set
            // up on the source. The engine's Instantiate copies an event's persistent listeners.
            if (value is Events.UnityEvent || value is IDictionary)
                return value is IDictionary d ? Activator.CreateInstance(value.GetType(), d) : Activator.CreateInstance(value.GetType());
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            if (value is Array array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
