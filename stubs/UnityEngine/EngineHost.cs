// Stand-in for the Unity player loop: the scene's root objects, loading a scene, and one frame at a
// time in Unity's order (FixedUpdate and physics, Update, Invoke, coroutines, LateUpdate, the
// destroys that are due, then the end of the frame). The host program drives it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour mb, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        /// <summary>Seconds of game time that one frame lasts.</summary>
        public const float FrameTime = 0.02f;
        /// <summary>True while a scene is being built: nothing wakes until it is loaded.</summary>
        public static bool Loading { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>How many exceptions the game's code has thrown into the engine so far.</summary>
        public static int ExceptionCount { get; internal set; }

        public static IReadOnlyList<GameObject> Roots => roots;
        internal static void AddRoot(GameObject g) { if (!g.isAsset && !roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) => roots.Remove(g);
        internal static IEnumerable<GameObject> AllGameObjects() => roots.ToList().SelectMany(r => r.Descendants(true));

        /// <summary>Empties the scene (destroying what is in it) and builds a new one, then wakes it.</summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject g in roots.ToList()) g.DestroyNow();
            roots.Clear();
            behaviours.Clear();
            destroys.Clear();
            invokes.Clear();
            Coroutines.running.Clear();
            Physics.Clear();
            Animator.playing.Clear();
            Random.Reset();
            Time.Reset();
            Input.Clear();
            QuitRequested = false;
            ExceptionCount = 0;
            Loading = true;
            try { build(); }
            finally { Loading = false; }
            foreach (GameObject g in roots.ToList())
                if (g.activeInHierarchy) Lifecycle.Activate(g);
        }

        /// <summary>Takes an object out of the scene: it becomes a template for Instantiate, as a prefab.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            roots.Remove(g);
            g.transform.parentT?.children.Remove(g.transform);
            g.transform.parentT = null;
            g.isAsset = true;
            return g;
        }

        internal static void ScheduleDestroy(Object obj, float time) => destroys.Add((obj, time));
        internal static void AddInvoke(MonoBehaviour mb, string method, float time) => invokes.Add((mb, method, time));

        public static void RunFor(float seconds)
        {
            for (int i = 0, n = Mathf.RoundToInt(seconds / FrameTime); i < n && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            // What the host's commands destroyed between frames goes first, as Unity ends the
            // frame in whose Update a click came.
            DestroyDue();
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();
            float frameDelta = Time.deltaTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunStarts();
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Coroutines.Resume(w => w is WaitForFixedUpdate);
            }
            Time.deltaTime = frameDelta;
            RunStarts();
            CallAll("Update");
            foreach (var inv in invokes.Where(i => i.time <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(inv);
                if (inv.mb) Lifecycle.Call(inv.mb, inv.method);
            }
            Coroutines.Resume(w => !(w is WaitForFixedUpdate || w is WaitForEndOfFrame));
            foreach (Animator animator in Animator.playing.ToList()) animator.Tick(Time.deltaTime);
            CallAll("LateUpdate");
            // As Unity does, the destroys that are due happen after the update loop and before
            // the end of the frame.
            DestroyDue();
            Coroutines.Resume(w => w is WaitForEndOfFrame);
        }

        static void DestroyDue()
        {
            foreach (var d in destroys.Where(d => d.time <= Time.time + 1e-5f).ToList())
            {
                destroys.Remove(d);
                if (d.obj) d.obj.DestroyNow();
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Lifecycle.Call(mb, "Start");
                }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled && Lifecycle.Find(mb.GetType(), message) != null)
                    Lifecycle.Call(mb, message);
        }
    }
}
