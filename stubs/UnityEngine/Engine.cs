// Plain stand-in of the Unity engine (the engine itself is not rebuilt): only the members the
// game's scripts use. Engine is the host's side of it: a host (examples/Start, a test) builds the
// scene's objects, registers scenes and prefabs, and calls Step to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Timer> Timers = new List<Timer>();
        internal static readonly List<Action> NextFrame = new List<Action>();
        internal static bool InFrame;

        /// <summary>Makes a prefab asset: kept out of the scene, copied by Instantiate.</summary>
        public static GameObject NewPrefab(string path)
        {
            GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            Roots.Remove(go);
            go.isAsset = true;
            Prefabs[path] = go;
            return go;
        }

        /// <summary>Destroys every object and forgets scenes, prefabs, timers and the clock.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots.ToList())
            {
                go.DestroyNow();
            }
            Roots.Clear();
            Coroutines.Clear();
            Timers.Clear();
            NextFrame.Clear();
            Scenes.Clear();
            Prefabs.Clear();
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Time.time = 0;
            Time.frameCount = 0;
            PlayerPrefs.Reload();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void StepSeconds(float seconds)
        {
            Step(Mathf.CeilToInt(seconds / FrameTime - 0.001f));
        }

        /// <summary>Runs frames until done() holds; false when maxSeconds pass first.</summary>
        public static bool StepUntil(Func<bool> done, float maxSeconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(maxSeconds);
            float endTime = Time.time + maxSeconds;
            while (!done())
            {
                if (Time.time > endTime && DateTime.Now > end)
                {
                    return false;
                }
                Frame();
            }
            return true;
        }

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in AllBehaviours().ToList())
            {
                if (mb.gameObject.activeInHierarchy && mb.enabled)
                {
                    mb.Call(message, args);
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> AllBehaviours()
        {
            return Roots.ToList().SelectMany(r => r.AllInTree()).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        static void Frame()
        {
            InFrame = true;
            // Time advances by exactly FrameTime (1/30 s) each frame, whatever the wall clock
            // does, unlike Unity, where deltaTime is the measured length of the previous frame.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Time.frameCount++;
            List<Action> next = NextFrame.ToList();
            NextFrame.Clear();
            foreach (Action a in next)
            {
                a();
            }
            List<MonoBehaviour> live = AllBehaviours().ToList();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && mb.Alive())
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started && mb.Alive())
                {
                    mb.Call("Update");
                }
            }
            foreach (Timer t in Timers.ToList())
            {
                if (t.at <= Time.time + 0.0001f && Timers.Remove(t))
                {
                    t.action();
                }
            }
            RunCoroutines(false);
            RunCoroutines(true);
            InFrame = false;
            foreach (Object o in Object.pendingDestroy.ToList())
            {
                Object.pendingDestroy.Remove(o);
                o.DestroyNow();
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (c.Ready(endOfFrame))
                {
                    c.Advance();
                }
            }
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        float resumeAt;
        int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done || (wait is WaitForEndOfFrame) != endOfFrame)
            {
                return false;
            }
            if (wait is WaitForEndOfFrame)
            {
                return true;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time + 0.0001f >= resumeAt;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).done;
            }
            return frame < Time.frameCount;
        }

        internal void Advance()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    stack.Push((IEnumerator)top.Current);
                    continue;
                }
                wait = top.Current;
                frame = Time.frameCount;
                if (wait is WaitForSeconds)
                {
                    resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
                }
                return;
            }
            Stop();
        }

        internal void Stop()
        {
            done = true;
            Engine.Coroutines.Remove(this);
        }
    }

    class Timer
    {
        public float at;
        public MonoBehaviour owner;
        public string name;
        public Action action;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress;
        public bool allowSceneActivation = true;
        protected bool finished;

        public virtual bool isDone
        {
            get { return finished; }
        }
    }

    static class Reflect
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        public static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (!cache.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                }
                cache[key] = m;
            }
            return m;
        }

        /// <summary>Serialized fields of a component: all of an engine type's, else public and [SerializeField] ones.</summary>
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public readonly field passes this test and is listed, whereas Unity does
                    // not serialize readonly fields.
                    if (engine || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
