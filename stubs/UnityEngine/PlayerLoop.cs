// Stand-in for the Unity engine: the frame loop (stand-in API), Time, Input and KeyCode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    // Runs the engine's frames; called by the Player program and by tests, not part of Unity.
    public static class PlayerLoop
    {
        internal sealed class InvokeTimer
        {
            internal MonoBehaviour mOwner;
            internal string mMethod;
            internal float mTime;

            internal InvokeTimer(MonoBehaviour owner, string method, float time)
            {
                mOwner = owner;
                mMethod = method;
                mTime = time;
            }
        }

        internal static List<GameObject> sObjects = new List<GameObject>();
        internal static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static List<InvokeTimer> sInvokes = new List<InvokeTimer>();
        internal static List<Object> sPendingDestroy = new List<Object>();

        static Dictionary<Type, Dictionary<string, MethodInfo>> sMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static Stopwatch sClock = Stopwatch.StartNew();
        static double sLastFrame;

        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        // The scene's root objects in creation order (loaded prefab templates are not in the scene).
        public static IList<GameObject> Roots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in sObjects)
                {
                    if (!go.mDestroyed && go.transform.mParent == null && !go.mTemplate)
                    {
                        roots.Add(go);
                    }
                }
                return roots;
            }
        }

        internal static float RealTime
        {
            get { return (float)sClock.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// Each frame sends only Start, Update and LateUpdate, and runs Invoke timers and
        /// coroutines between Update and LateUpdate; unlike Unity, it never sends FixedUpdate or
        /// OnGUI.
        /// </summary>
        public static void RunFrame()
        {
            double now = sClock.Elapsed.TotalSeconds;
            float dt = Math.Min((float)(now - sLastFrame), Time.maximumDeltaTime);
            sLastFrame = now;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.BeginFrame();

            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mStarted && b.IsLive)
                {
                    b.mStarted = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mStarted && b.IsLive)
                {
                    Call(b, "Update", null);
                }
            }

            foreach (InvokeTimer t in sInvokes.ToArray())
            {
                if (t.mTime <= Time.time && sInvokes.Remove(t) && !t.mOwner.mDestroyed)
                {
                    Call(t.mOwner, t.mMethod, null);
                }
            }
            foreach (Coroutine co in sCoroutines.ToArray())
            {
                if (!co.mDone && IsReady(co))
                {
                    Advance(co);
                }
            }
            sCoroutines.RemoveAll(delegate(Coroutine co) { return co.mDone; });

            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mStarted && b.IsLive)
                {
                    Call(b, "LateUpdate", null);
                }
            }

            DestroyPending();
        }

        static void DestroyPending()
        {
            while (sPendingDestroy.Count > 0)
            {
                Object[] pending = sPendingDestroy.ToArray();
                sPendingDestroy.Clear();
                foreach (Object o in pending)
                {
                    if (!o.mDestroyed)
                    {
                        o.DestroyNow();
                    }
                }
            }
            sObjects.RemoveAll(delegate(GameObject go) { return go.mDestroyed; });
            sBehaviours.RemoveAll(delegate(MonoBehaviour b) { return b.mDestroyed; });
        }

        // Destroys every object, template or not, and starts the frames over. The clocks run on, as
        // in one process: what a static of the client kept of a time stays in the past.
        public static void Reset()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!go.mDestroyed && go.transform.mParent == null)
                {
                    go.DestroyNow();
                }
            }
            DestroyPending();
            sObjects.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            Resources.ClearCache();
            Input.Clear();
            QuitRequested = false;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            sLastFrame = sClock.Elapsed.TotalSeconds;
        }

        internal static void Register(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                sBehaviours.Add(b);
            }
        }

        // The method of that name with no or one parameter, of any access, declared on the
        // type or a base; cached per type.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!sMethods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                sMethods[type] = byName;
            }
            MethodInfo found;
            if (!byName.TryGetValue(name, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                byName[name] = found;
            }
            return found;
        }

        // Sends a message; an exception is written to the error output and goes no further.
        internal static void Call(object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return;
            }
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
            }
            try
            {
                object ret = m.Invoke(target, args);
                IEnumerator routine = ret as IEnumerator;
                MonoBehaviour b = target as MonoBehaviour;
                if (routine != null && b != null)
                {
                    b.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine("Cannot call " + target.GetType().Name + "." + name + ": " + e.Message);
            }
        }

        // Moves the routine to its next yield and notes what it waits for.
        internal static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in coroutine of " + co.mOwner.GetType().Name + ": " + e);
                more = false;
            }
            if (!more)
            {
                // A routine waiting for this one goes on in the same frame.
                co.mDone = true;
                foreach (Coroutine waiter in sCoroutines.ToArray())
                {
                    if (!waiter.mDone && ReferenceEquals(waiter.mWait, co) && waiter.mResumeFrame <= Time.frameCount)
                    {
                        Advance(waiter);
                    }
                }
                return;
            }
            object wait = co.mRoutine.Current;
            IEnumerator nested = wait as IEnumerator;
            if (nested != null)
            {
                Coroutine inner = new Coroutine(co.mOwner, nested);
                sCoroutines.Add(inner);
                Advance(inner);
                wait = inner;
            }
            co.mWait = wait;
            co.mResumeFrame = Time.frameCount + 1;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null)
            {
                co.mResumeTime = Time.time + seconds.mSeconds;
            }
        }

        static bool IsReady(Coroutine co)
        {
            if (co.mOwner.mDestroyed)
            {
                co.mDone = true;
                return false;
            }
            if (Time.frameCount < co.mResumeFrame)
            {
                return false;
            }
            object wait = co.mWait;
            if (wait is WaitForSeconds)
            {
                return Time.time >= co.mResumeTime;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).mDone;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            return true;
        }

        // Stops one coroutine of the owner, or all of them when routine is null.
        internal static void StopCoroutines(Behaviour owner, Coroutine routine)
        {
            foreach (Coroutine co in sCoroutines)
            {
                if (ReferenceEquals(co.mOwner, owner) && (routine == null || ReferenceEquals(co, routine)))
                {
                    co.mDone = true;
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; }
        public static float maximumDeltaTime { get; set; }

        static Time()
        {
            timeScale = 1f;
            maximumDeltaTime = 1f / 3f;
        }

        public static float realtimeSinceStartup
        {
            get { return PlayerLoop.RealTime; }
        }
    }

    public static class Input
    {
        static HashSet<KeyCode> sQueued = new HashSet<KeyCode>();
        // the keys held down and the time (realtimeSinceStartup) each is let go
        static Dictionary<KeyCode, float> sHeld = new Dictionary<KeyCode, float>();
        static HashSet<KeyCode> sPressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> sUp = new HashSet<KeyCode>();

        /// <summary>
        /// Keys here come only from SimulateKeyDown, unlike Unity, which reads the real keyboard
        /// and mouse; without simulated presses, GetKey, GetKeyDown and GetKeyUp always return
        /// false.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return sDown.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return sPressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return sUp.Contains(key);
        }

        // Stand-in API: the key goes down in the next frame (GetKeyDown, GetKey) and is held
        // (GetKey) for that many seconds, at least that frame; it is up the frame after.
        public static void SimulateKeyDown(KeyCode key, float seconds)
        {
            sQueued.Add(key);
            sHeld[key] = Time.realtimeSinceStartup + seconds;
        }

        internal static void BeginFrame()
        {
            HashSet<KeyCode> last = sDown;
            sPressed = sQueued;
            sQueued = new HashSet<KeyCode>();
            sDown = new HashSet<KeyCode>(sPressed);
            foreach (KeyValuePair<KeyCode, float> held in sHeld)
            {
                if (Time.realtimeSinceStartup < held.Value)
                    sDown.Add(held.Key);
            }
            last.ExceptWith(sDown);
            sUp = last;
        }

        internal static void Clear()
        {
            sQueued.Clear();
            sHeld.Clear();
            sPressed.Clear();
            sDown.Clear();
            sUp.Clear();
        }
    }

    /// <summary>
    /// Holds only some of Unity's key codes, each with the same number it has in Unity.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }
}
