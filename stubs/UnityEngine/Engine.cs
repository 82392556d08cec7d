// Stand-in for the Unity engine's player loop: keeps the scene's objects, runs their messages in frames, and gives
// the host (the example and the tests) one entry to run frames and to start afresh. Also Time and Screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int AWAKE = 0, ON_ENABLE = 1, START = 2, UPDATE = 3, LATE_UPDATE = 4, ON_DISABLE = 5, ON_DESTROY = 6, ON_TRIGGER_ENTER = 7;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

        /// <summary>
        /// Length of one frame in seconds; the host may set another.
        /// </summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>
        /// Every exception a message threw, as Unity would log it; the game goes on after each.
        /// </summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>
        /// The scene's root objects, active or not, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> RootObjects { get { return roots.ToArray(); } }

        /// <summary>
        /// Runs one frame: Start calls, triggers, Update, agents, Invokes and coroutines, tweens, LateUpdate, destroys.
        /// </summary>
        public static void Frame()
        {
            // Time always moves by the fixed FrameTime, and no FixedUpdate message is sent; Unity
            // measures real elapsed time and runs FixedUpdate and physics on a separate fixed
            // timestep, zero or more times per frame.
            Time.Advance(FrameTime);
            Input.BeginFrame();

            foreach (MonoBehaviour mb in startPending.ToArray())
            {
                if (mb.destroyed)
                {
                    startPending.Remove(mb);
                }
                else if (mb.live && !mb.started)
                {
                    mb.started = true;
                    startPending.Remove(mb);
                    mb.messages.Send(START);
                }
            }

            Physics.CheckTriggers();
            Send(UPDATE);

            int n = components.Count;
            for (int i = 0; i < n; i++)
            {
                if (components[i] is AI.NavMeshAgent agent && !agent.destroyed && agent.isActiveAndEnabled)
                {
                    agent.Step(Time.deltaTime);
                }
            }

            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
                if (!c.done && Time.frameCount > c.yieldFrame && Time.time >= c.resumeAt)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);

            DG.Tweening.TweenManager.Update(Time.deltaTime);
            Send(LATE_UPDATE);

            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>
        /// Runs as many frames as fit in the given seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Drops every object, tween, touch, saved value and resource, and sets the clock back to zero.
        /// </summary>
        public static void Reset()
        {
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            foreach (GameObject go in roots)
            {
                go.destroyed = true;
            }
            roots.Clear();
            components.Clear();
            startPending.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            Errors.Clear();
            Time.Reset();
            Input.ReleaseTouch();
            Input.BeginFrame();
            Input.BeginFrame();
            PlayerPrefs.Clear();
            Resources.Clear();
            Physics.Reset();
            DG.Tweening.TweenManager.Clear();
        }

        private static void Send(int message)
        {
            int n = components.Count;
            for (int i = 0; i < n; i++)
            {
                if (components[i] is MonoBehaviour mb && mb.started && mb.live && !mb.destroyed && mb.messages.Has(message))
                {
                    mb.messages.Send(message);
                }
            }
        }

        internal static void Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(target, method.Name, e.InnerException);
            }
        }

        internal static void Report(Object target, string what, Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
            string line = "Exception in " + target.GetType().Name + "." + what + ": " + e.GetType().Name + ": " + e.Message + " " + where;
            Errors.Add(line);
            Console.WriteLine(line);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.messages = new Messages(mb);
            }
            if (!(c is Transform))
            {
                components.Add(c);
            }
        }

        /// <summary>
        /// Brings each behaviour under go (or only the one given) in line with whether it is now active and enabled:
        /// Awake the first time, OnEnable and OnDisable on each change.
        /// </summary>
        internal static void Refresh(GameObject go, Behaviour only = null)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if ((only == null || c == only) && c is MonoBehaviour mb && !mb.destroyed)
                {
                    Sync(mb);
                }
            }
            if (only == null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Refresh(child.gameObject);
                }
            }
        }

        private static void Sync(MonoBehaviour mb)
        {
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                mb.messages.Send(AWAKE);
            }
            bool want = !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
            if (want && !mb.live)
            {
                mb.live = true;
                if (!mb.started && !startPending.Contains(mb))
                {
                    startPending.Add(mb);
                }
                mb.messages.Send(ON_ENABLE);
            }
            else if (!want && mb.live)
            {
                mb.live = false;
                mb.messages.Send(ON_DISABLE);
                if (!mb.gameObject.activeInHierarchy)
                {
                    StopCoroutines(mb);
                }
            }
        }

        private static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)mb)
                {
                    c.done = true;
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    Kill(c);
                }
                Transform p = go.transform.parentT;
                if ((object)p != null)
                {
                    p.children.Remove(go.transform);
                }
                else
                {
                    roots.Remove(go);
                }
                go.destroyed = true;
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    DestroyNow(comp.gameObject);
                    return;
                }
                Kill(comp);
                comp.gameObject.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live)
                {
                    mb.live = false;
                    mb.messages.Send(ON_DISABLE);
                }
                if (mb.awoken)
                {
                    mb.messages.Send(ON_DESTROY);
                }
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.target == (object)mb);
            }
            c.destroyed = true;
        }

        private static void RunInvokes()
        {
            List<Invocation> due = invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList();
            foreach (Invocation inv in due)
            {
                if (!invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.target.destroyed || inv.method == null)
                {
                    invokes.Remove(inv);
                    continue;
                }
                bool active = inv.target.gameObject.activeInHierarchy;
                if (inv.rate > 0f)
                {
                    while (inv.due <= Time.time)
                    {
                        inv.due += inv.rate;
                    }
                }
                else if (active)
                {
                    invokes.Remove(inv);
                }
                if (active)
                {
                    Call(inv.target, inv.method, null);
                }
            }
        }

        internal class Invocation
        {
            internal readonly MonoBehaviour target;
            internal readonly MethodInfo method;
            internal float due;
            internal readonly float rate;

            internal Invocation(MonoBehaviour target, string name, float due, float rate)
            {
                this.target = target;
                this.method = Messages.Find(target.GetType(), name, Type.EmptyTypes);
                this.due = due;
                this.rate = rate;
            }
        }
    }

    public static class Time
    {
        private static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        internal static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            now += dt;
            deltaTime = dt;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes stay until the host calls SetResolution; Unity reports the real display or
        /// window size.
        /// </summary>
        public static int width { get; private set; } = 1242;
        public static int height { get; private set; } = 2208;

        /// <summary>
        /// Host: the screen's size in pixels.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen flag is ignored here, while Unity applies it to the window.
            Screen.width = width;
            Screen.height = height;
        }
    }
}
