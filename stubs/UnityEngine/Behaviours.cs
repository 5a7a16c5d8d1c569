// Stand-in for the Unity engine: Behaviour, MonoBehaviour, coroutines, yield instructions and attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mAwoken;
        internal bool mLive;
        internal bool mStarted;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (mAwoken && mGameObject != null && mGameObject.activeInHierarchy)
                {
                    SetLive(value);
                }
            }
        }

        internal void OnHierarchyActive(bool on)
        {
            if (on)
            {
                if (!mAwoken)
                {
                    mAwoken = true;
                    PlayerLoop.Call(this, "Awake", null);
                }
                if (mEnabled && !mDestroyed && mGameObject.activeInHierarchy)
                {
                    SetLive(true);
                }
            }
            else
            {
                SetLive(false);
                PlayerLoop.StopCoroutines(this, null);
            }
        }

        void SetLive(bool live)
        {
            if (mLive != live)
            {
                mLive = live;
                PlayerLoop.Call(this, live ? "OnEnable" : "OnDisable", null);
            }
        }

        internal void Kill()
        {
            SetLive(false);
            if (mAwoken)
            {
                mAwoken = false;
                PlayerLoop.Call(this, "OnDestroy", null);
            }
            PlayerLoop.StopCoroutines(this, null);
            PlayerLoop.sInvokes.RemoveAll(delegate(PlayerLoop.InvokeTimer t) { return ReferenceEquals(t.mOwner, this); });
        }

        // Enabled, on an active object, and its Awake has run.
        internal bool IsLive
        {
            get { return mLive && !mDestroyed && mEnabled && mGameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now, then a step a frame (see PlayerLoop).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (mGameObject == null || !mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            PlayerLoop.sCoroutines.Add(co);
            PlayerLoop.Advance(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this, null);
        }

        // Calls the method of that name after the given seconds of game time.
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.sInvokes.Add(new PlayerLoop.InvokeTimer(this, methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            PlayerLoop.sInvokes.RemoveAll(delegate(PlayerLoop.InvokeTimer t) { return ReferenceEquals(t.mOwner, this); });
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.sInvokes.RemoveAll(delegate(PlayerLoop.InvokeTimer t) { return ReferenceEquals(t.mOwner, this) && t.mMethod == methodName; });
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.sInvokes.Exists(delegate(PlayerLoop.InvokeTimer t) { return ReferenceEquals(t.mOwner, this) && t.mMethod == methodName; });
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal bool mDone;
        internal object mWait;
        internal float mResumeTime;
        internal int mResumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : Attribute
    {
    }
}

// Namespaces that the client's files import but take nothing from.
namespace UnityEngine.Scripting.Lua
{
    public static class LuaNamespacePlaceholder
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// In Unity, UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.SceneManagement hold
    /// types such as Button, EventSystem and SceneManager. Here each holds one empty class, so only
    /// using directives for them compile.
    /// </summary>
    public static class UINamespacePlaceholder
    {
    }
}

namespace UnityEngine.EventSystems
{
    public static class EventSystemsNamespacePlaceholder
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManagementNamespacePlaceholder
    {
    }
}
