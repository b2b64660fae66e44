// Stand-in for UnityEngine.MonoBehaviour, coroutines, WaitForSeconds and the engine's frame loop:
// Awake when the object first becomes active, Start before the first Update, Update every frame,
// coroutines moved on after Update, and an exception in any of them logged while the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Scene.behaviours.Add(this);
            Message("Awake");
        }

        // Calls a message method of the script, public or not, and logs what it throws.
        internal void Message(string method)
        {
            MethodInfo m;
            if (!messages.TryGetValue((GetType(), method), out m))
            {
                m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(GetType(), method)] = m;
            }
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Scene.coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public sealed class Coroutine
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
            if (waitingOn is WWW www) return www.isDone;
            if (waitingOn is Coroutine other) return other.done;
            return true;
        }

        internal void Step()
        {
            if (owner == null) { done = true; return; }
            try
            {
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    waitingOn = top.Current;
                    if (waitingOn is IEnumerator nested) { stack.Push(nested); continue; }
                    if (waitingOn is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The loaded scene and the engine's loop. Not part of Unity's API: the host (the example)
    /// drives it in Unity's place.
    /// </summary>
    public static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static int pendingLevel = -1;

        /// <summary>Builds level N from nothing; set by the host.</summary>
        public static Action<int> levelBuilder;

        public static IEnumerable<GameObject> Roots { get { return roots.Where(r => r != null); } }

        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
            if (root == null || parts.Length == 1) return root;
            Transform t = root.transform.Find(parts[1]);
            return t == null ? null : t.gameObject;
        }

        /// <summary>The object survives level loads, as Unity's DontDestroyOnLoad makes it.</summary>
        public static void Keep(GameObject go) { kept.Add(go); }

        public static void Load(int level)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!kept.Contains(root)) root.DestroyNow();
            }
            coroutines.Clear();
            pendingLevel = -1;
            levelBuilder(level);
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            behaviours.RemoveAll(b => b == null);
            StartNew();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b != null && b.started && b.enabled && b.gameObject.activeInHierarchy) b.Message("Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            if (pendingLevel >= 0)
            {
                // The new level's scripts start at once, so it is whole when this frame ends.
                Load(pendingLevel);
                StartNew();
            }
        }

        static void StartNew()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b != null && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Message("Start");
                }
            }
        }

        /// <summary>Forgets every object, time and the saved settings' cache, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) root.DestroyNow();
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            kept.Clear();
            pendingLevel = -1;
            Time.time = 0;
            Time.deltaTime = 0;
            PlayerPrefs.Forget();
            Debug.messages.Clear();
        }
    }
}
