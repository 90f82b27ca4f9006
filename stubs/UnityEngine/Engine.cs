// Stand-in for the Unity engine's player loop (UnityEngine): the host's frames, messages, coroutines
// and Time. Engine itself is stand-in only: the example and the tests call it to run frames.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Seconds since the engine started, advanced by each frame's time step.
        /// </summary>
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Stand-in only: runs frames over the live GameObjects as the engine's loop would.
    /// </summary>
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> notStarted = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int frame;

        /// <summary>
        /// Runs one frame: advances Time.time, calls Start on behaviours added since the last frame,
        /// then FixedUpdate and Update, resumes the coroutines that are due, and runs the actions
        /// posted before this frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.time += deltaTime;
            List<MonoBehaviour> starting = notStarted.ToList();
            notStarted.Clear();
            foreach (MonoBehaviour behaviour in starting)
            {
                if (!behaviour.destroyed)
                {
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                Send(behaviour, "FixedUpdate");
            }
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routine.frame < frame && routine.resumeAt <= Time.time)
                {
                    Advance(routine);
                }
            }
            for (int count = posted.Count; count > 0 && posted.TryDequeue(out Action action); count--)
            {
                Guard(action);
            }
        }

        public static void Run(int frames, float deltaTime)
        {
            for (int i = 0; i < frames; i++)
            {
                Step(deltaTime);
            }
        }

        /// <summary>
        /// Runs frames until the condition holds, pausing a little between frames so that work on
        /// other threads can arrive; false if it still fails after the given real seconds.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float deltaTime, double realSeconds = 10)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(realSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                Step(deltaTime);
                Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>
        /// Queues an action for the next frame; safe from any thread.
        /// </summary>
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        public static void SendApplicationPause(bool pauseStatus)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                Send(behaviour, "OnApplicationPause", pauseStatus);
            }
        }

        public static void SendApplicationFocus(bool focusStatus)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                Send(behaviour, "OnApplicationFocus", focusStatus);
            }
        }

        /// <summary>
        /// Starts anew as a restart of the program would: every object is destroyed, time is zero,
        /// pending work is dropped and PlayerPrefs are read back from disk.
        /// </summary>
        public static void Restart()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                foreach (Component component in gameObject.Components)
                {
                    component.destroyed = true;
                }
            }
            objects.Clear();
            notStarted.Clear();
            routines.Clear();
            while (posted.TryDequeue(out Action action))
            {
            }
            Time.time = 0;
            frame = 0;
            PlayerPrefs.Reload();
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            return objects.Where(o => !o.destroyed && o.activeSelf).SelectMany(o => o.Components).ToList();
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return LiveComponents().OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                notStarted.Add(behaviour);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        private static void Advance(Routine routine)
        {
            bool running = false;
            if (!routine.owner.destroyed)
            {
                Guard(() => running = routine.body.MoveNext());
            }
            if (!running)
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = frame;
            routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
        }

        /// <summary>
        /// Calls the named method, private ones too, found up the class chain; nothing if there is
        /// none taking that many arguments.
        /// </summary>
        internal static void Send(object target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method != null)
            {
                Guard(() => method.Invoke(target, args));
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// As in Unity, an exception in a message, coroutine or posted action is logged and the frame
        /// goes on.
        /// </summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner);
            }
        }
    }
}
