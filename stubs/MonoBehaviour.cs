// Stand-in of the Unity engine: MonoBehaviour, coroutines (Coroutine, WaitForSeconds) and the
// messages found by name through reflection, on any access level, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledSent;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the IEnumerator method of this name; a missing one is only logged.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            foreach (MethodInfo m in Messages.Find(GetType(), methodName))
            {
                int count = m.GetParameters().Length;
                if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && (count == 0 || (count == 1 && value != null)))
                {
                    var routine = (IEnumerator)m.Invoke(this, count == 0 ? null : new[] { value });
                    return Engine.StartCoroutine(this, routine, methodName);
                }
            }
            // A method that is not found only gets a plain log line here, whereas Unity reports it
            // in the console as an error.
            Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => ReferenceEquals(c.root, routine));
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }
    }

    /// <summary>A running coroutine: its enumerator (and nested ones) and what it waits for.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int resumeFrame;
        internal float waitUntil;
        internal Coroutine waitFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal bool Ready
        {
            get { return !done && resumeFrame <= Engine.frame && Time.time >= waitUntil && (waitFor == null || waitFor.done); }
        }

        /// <summary>Runs up to the next yield: null and unknown values wait a frame, WaitForSeconds game time.</summary>
        internal void Advance()
        {
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Engine.Report(e);
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                resumeFrame = Engine.frame + 1;
                waitUntil = 0f;
                waitFor = null;
                if (y is WaitForSeconds w)
                {
                    waitUntil = Time.time + w.seconds;
                }
                else if (y is Coroutine c)
                {
                    waitFor = c;
                }
                else if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Finds message methods by name on the script's type and its bases (any access level).</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly object[] noArgs = new object[0];

        internal static MethodInfo[] Find(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                cache[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls the message on one script: the one-parameter form takes the argument, else the bare form.</summary>
        internal static bool Call(MonoBehaviour target, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0)
            {
                return false;
            }
            MethodInfo bare = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    bare = bare ?? m;
                }
                else if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    Invoke(m, target, new[] { arg });
                    return true;
                }
            }
            if (bare == null)
            {
                return false;
            }
            Invoke(bare, target, noArgs);
            return true;
        }

        /// <summary>Calls the message on every script of an active scene object; true if any had it.</summary>
        internal static bool Send(GameObject go, string name, object arg, bool hasArg)
        {
            if (go is null || !go.activeInHierarchy || !go.InScene)
            {
                return false;
            }
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                {
                    any |= Call(mb, name, arg, hasArg);
                }
            }
            return any;
        }

        static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e);
            }
        }
    }
}
