// Stand-in for the Unity engine: the host's side (loading a scene and stepping its frames on a
// clock of its own), and the engine's clock, log, random numbers and web requests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does around the game's code: the example and the tests build a scene's
    /// objects, Load it, and Step its frames.
    /// </summary>
    public static class Engine
    {
        static List<GameObject> roots = new List<GameObject>();

        /// <summary>
        /// Replaces the loaded scene: Awake and OnEnable run on its active objects, children
        /// first built; Start waits for each object's first frame.
        /// </summary>
        public static void Load(params GameObject[] sceneRoots)
        {
            roots = sceneRoots.ToList();
            foreach (GameObject root in sceneRoots.Where(r => r.activeSelf))
                Activate(root);
        }

        /// <summary>
        /// One frame, after the given time has passed: Start where it has not run yet, then the
        /// coroutines that are due. Pending web requests end first, as a frame would wait for them.
        /// </summary>
        public static void Step(float seconds)
        {
            WWW.WaitPending();
            Time.time += seconds;
            foreach (GameObject root in roots.ToList())
                Frame(root);
        }

        static void Frame(GameObject go)
        {
            if (!go.activeSelf)
                return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                if (go.activeInHierarchy)
                    behaviour.RunCoroutines();
            }
            foreach (Transform child in go.transform.children.ToList())
                Frame(child.gameObject);
        }

        internal static bool IsLoaded(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return roots.Contains(t.gameObject);
        }

        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awake)
                {
                    behaviour.awake = true;
                    behaviour.Call("Awake");
                }
                behaviour.Call("OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// A real HTTP GET; text is the body, or "" when the request failed.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        static readonly List<Task> pending = new List<Task>();
        readonly Task<string> request;
        public string url;

        public WWW(string url)
        {
            this.url = url;
            request = client.GetStringAsync(url);
            pending.Add(request);
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public string text
        {
            get { return request.IsCompletedSuccessfully ? request.Result : ""; }
        }

        /// <summary>
        /// Why the request failed, or null while it runs and after it succeeds.
        /// </summary>
        public string error
        {
            get { return request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "timed out" : null; }
        }

        internal static void WaitPending()
        {
            foreach (Task task in pending)
                ((IAsyncResult)task).AsyncWaitHandle.WaitOne(10000);
            pending.Clear();
        }
    }
}
