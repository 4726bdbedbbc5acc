// Stand-in for Unity: the host loop that the engine runs. Host.Frame advances one frame: time, Start,
// Update, coroutines, LateUpdate, then the objects destroyed during the frame and the input of the frame.
// Tests and the example call it; the game itself never does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>The thread that runs the frames: as in Unity, objects are made on it only.</summary>
        internal static System.Threading.Thread mainThread;

        /// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale for game time).</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            mainThread = System.Threading.Thread.CurrentThread;
            SceneManagement.SceneManager.LoadPendingScene();
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (!b.destroyed && !c.done) c.Step();
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
            }
            foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
            Input.EndFrame();
        }

        /// <summary>Destroys every object: a fresh start for a test.</summary>
        public static void Reset()
        {
            mainThread = System.Threading.Thread.CurrentThread;
            foreach (GameObject go in gameObjects.ToArray()) DestroyNow(go);
            pendingDestroys.Clear();
            Time.timeScale = 1f;
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            Input.Reset();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return gameObjects.ToArray().Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToList();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.Skip(1).ToArray()) DestroyNow(c);
                go.transform.destroyed = true;
                go.destroyed = true;
                go.transform.SetParent(null);
                gameObjects.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.gameObject.activeInHierarchy) b.OnDeactivated();
                    if (b.awoken) Call(b, "OnDestroy");
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                }
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static void Call(Behaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object result = m.Invoke(b, null);
                if (result is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception leaves Frame at once and skips the rest of the frame.
                // Unity logs an exception thrown by a callback and goes on with the frame.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        private float waitUntil = float.MinValue;
        private Coroutine waitFor;
        private int lastFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Step()
        {
            if (done || lastFrame == Time.frameCount) return;
            if (Time.time < waitUntil) return;
            if (waitFor != null && !waitFor.done) return;
            waitFor = null;
            lastFrame = Time.frameCount;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait) waitUntil = Time.time + wait.seconds;
                else if (current is Coroutine other) waitFor = other;
                // Any other yielded value, WaitForEndOfFrame included, resumes at the next frame's
                // coroutine step in this stub. In Unity, WaitForEndOfFrame resumes at the end of
                // the same frame.
                return;
            }
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
