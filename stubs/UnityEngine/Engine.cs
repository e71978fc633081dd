// Stand-in for the game engine's player loop (UnityEngine), the host's part: RunFrame runs one
// frame over every behaviour (Start, triggers, Update, coroutines, LateUpdate, end of frame,
// Destroy), Broadcast sends a message by name, Reset clears the scene between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Object> destroy_queue = new List<Object>();
        static readonly List<Action> posted = new List<Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject go in GameObject.all) go.destroyed = true;
            GameObject.all.Clear();
            destroy_queue.Clear();
            posted.Clear();
            coroutines.Clear();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Debug.messages.Clear();
            Application.quit_requested = false;
        }

        // Runs at the start of the next frame, the way network callbacks arrive.
        public static void Post(Action action) { posted.Add(action); }

        public static void RunFrame(float delta_time)
        {
            Time.Advance(delta_time);
            Action[] actions = posted.ToArray();
            posted.Clear();
            foreach (Action action in actions) action();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Physics.TriggerStep();
            Resume(c => c.waiting is WaitForFixedUpdate);
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            Resume(c => c.waiting == null || c.waiting is WaitForSeconds w && Time.time >= c.resume_time || c.waiting is Coroutine inner && inner.done);
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            Resume(c => c.waiting is WaitForEndOfFrame, true);
            Object[] doomed = destroy_queue.ToArray();
            destroy_queue.Clear();
            foreach (Object obj in doomed) DestroyNow(obj);
        }

        public static void Broadcast(string method_name, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Call(b, method_name, args);
        }

        internal static void Send(GameObject go, string method_name, object[] args)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Call(b, method_name, args);
            }
        }

        internal static void AwakeAll(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray()) Awake(c);
            foreach (Transform child in t.Children.ToArray()) if (child.gameObject.activeSelf) AwakeAll(child);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                Call(b, "OnEnable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            GameObject.all.ToArray().SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>().Where(b => !b.destroyed);

        static void Resume(Func<Coroutine, bool> ready, bool this_frame = false)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                else if ((this_frame || c.stepped_frame < Time.frameCount) && ready(c))
                {
                    Step(c);
                }
                if (c.done) coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            c.stepped_frame = Time.frameCount;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waiting = top.Current;
                if (c.waiting is WaitForSeconds w) c.resume_time = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent = null;
                GameObject.all.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        // Calls a message method of any visibility, declared on the type or a base type; the
        // arguments are dropped for a method that takes none.
        internal static void Call(MonoBehaviour b, string method_name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), method_name);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static MethodInfo Find(Type type, string method_name)
        {
            if (methods.TryGetValue((type, method_name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            }
            methods[(type, method_name)] = found;
            return found;
        }
    }
}
