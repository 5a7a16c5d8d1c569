/*
 * Tracks the clips an entity is playing as plain bookkeeping: each has a ClipState with time,
 * length, speed, loop flag and whether it belongs to an action. Plain clips from PlayAnimation and
 * action clips from PlayActionAnimation share one dictionary keyed by clip name, and each play
 * call removes only the playing clips of its own kind. Update advances every clip by the real
 * frame delta times its speed, wraps looping clips and removes finished ones, unless paused.
 * Lengths come from the actor model's animation data and the resource loader, falling back to
 * DEFAULT_CLIP_LENGTH.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Entity的动画部件: 记录正在播放的动画和它们的时间, 非循环动画到时长后结束
    /// </summary>
    public class UEEntityAnimationComponent : UEEntityComponent
    {
        // 找不到动画资源时使用的时长
        public const float DEFAULT_CLIP_LENGTH = 1.0f;

        private class ClipState
        {
            public string Name;
            /// <summary>
            /// Seconds into the clip, from 0 up to Length; Speed scales how fast it grows each
            /// frame.
            /// </summary>
            public float Time;
            public float Length;
            public float Speed;
            public bool Loop;
            public bool IsAction;
        }

        /// <summary>
        /// One state per clip name; playing the same name again replaces its state and restarts it.
        /// </summary>
        private Dictionary<string, ClipState> mPlaying = new Dictionary<string, ClipState>();
        /// <summary>
        /// This class only hands the map out through AnimMotion and clears it in OnDestroy.
        /// </summary>
        private Dictionary<string, UEAnimationMotion> mAnimMotion = new Dictionary<string, UEAnimationMotion>();
        private bool mPaused = false;

        public Dictionary<string, UEAnimationMotion> AnimMotion
        {
            get { return mAnimMotion; }
        }

        public bool IsPlaying(string clipname)
        {
            return !string.IsNullOrEmpty(clipname) && mPlaying.ContainsKey(clipname);
        }

        public float GetClipTime(string clipname)
        {
            ClipState state = null;
            // A clip that is not playing reports 0, like one just started; a null name makes
            // TryGetValue throw.
            if (mPlaying.TryGetValue(clipname, out state))
            {
                return state.Time;
            }
            return 0;
        }

        /// <summary>
        /// StopSameLayer/StopAll都会先停掉其它普通动画
        /// </summary>
        public bool PlayAnimation(string clipname, PlayMode mode)
        {
            if (string.IsNullOrEmpty(clipname) || Entity == null)
            {
                return false;
            }
            // Only plain clips are removed; action clips keep running alongside the new one.
            StopAnimations(false);
            ClipState state = new ClipState();
            state.Name = clipname;
            state.Speed = 1.0f;
            // The loop flag comes from GetClipLength; the state starts at time 0 and speed 1.
            state.Length = GetClipLength(clipname, out state.Loop);
            mPlaying[clipname] = state;
            return true;
        }

        public bool StopAnimation(string clipname)
        {
            if (string.IsNullOrEmpty(clipname))
            {
                return false;
            }
            return mPlaying.Remove(clipname);
        }

        /// <summary>
        /// 动作动画: 替换所有正在播的动作动画; Cliptime为剩余比例, PlayTime为总时长
        /// </summary>
        public bool PlayActionAnimation(UEAnimationParam param)
        {
            if (param == null || string.IsNullOrEmpty(param.ClipName) || Entity == null)
            {
                return false;
            }
            // Only action clips are removed, so a plain clip keeps playing underneath.
            StopAnimations(true);
            bool loop;
            ClipState state = new ClipState();
            state.Name = param.ClipName;
            state.Length = GetClipLength(param.ClipName, out loop);
            // The clip loops if the param or the clip data asks for it; the param cannot turn
            // looping off here.
            state.Loop = param.IsLoop || loop;
            state.IsAction = true;
            state.Speed = param.PlaySpeed > 0 ? param.PlaySpeed : 1.0f;
            // Cliptime is the share still to play: a 2 second clip with Cliptime 0.25 starts at
            // 1.5, leaving 0.5 seconds; values outside (0, 1) start at 0.
            if (param.Cliptime > 0 && param.Cliptime < 1)
            {
                state.Time = state.Length * (1 - param.Cliptime);
            }
            if (param.PlayTime > 0)
            {
                // PlayTime sets the speed so the rest lasts exactly PlayTime seconds: 0.5 seconds
                // left over PlayTime 0.25 gives speed 2, a whole 2 second clip over 4 gives 0.5.
                state.Speed = (state.Length - state.Time) / param.PlayTime;
            }
            mPlaying[param.ClipName] = state;
            return true;
        }

        /// <summary>
        /// 同步播放: 同名动作动画正在播时只更新速度和循环, 否则重新播放
        /// </summary>
        public bool SynchronousMotion(UEAnimationParam param)
        {
            if (param == null)
            {
                return false;
            }
            ClipState state = null;
            // Only an action clip counts as already playing; a plain clip of the same name falls
            // through to PlayActionAnimation, whose new state overwrites that entry.
            if (mPlaying.TryGetValue(param.ClipName, out state) && state.IsAction)
            {
                // Unlike PlayActionAnimation, this takes the loop flag straight from the param, so
                // it can also switch looping off.
                state.Loop = param.IsLoop;
                if (param.PlaySpeed > 0)
                {
                    state.Speed = param.PlaySpeed;
                }
                return true;
            }
            return PlayActionAnimation(param);
        }

        public void StopActionAnimation(string clipname)
        {
            ClipState state = null;
            // A plain clip under the same name keeps playing.
            if (mPlaying.TryGetValue(clipname, out state) && state.IsAction)
            {
                mPlaying.Remove(clipname);
            }
        }

        public bool ResetActionAnimSpeed(string clipname, float speed)
        {
            ClipState state = null;
            if (string.IsNullOrEmpty(clipname) || !mPlaying.TryGetValue(clipname, out state))
            {
                return false;
            }
            // Works on plain and action clips alike; a speed of 0 holds the clip's time still,
            // because Update adds delta times speed.
            state.Speed = speed;
            return true;
        }

        /// <summary>
        /// pause为false时暂停所有动画, 为true时继续
        /// </summary>
        public void PauseAnimation(bool play)
        {
            // Stored inverted: play false sets mPaused, and Update then leaves every clip's time
            // untouched.
            mPaused = !play;
        }

        internal override void Update()
        {
            if (mPaused || mPlaying.Count == 0)
            {
                return;
            }
            float dt = BelraVexRoot.RealTime.DeltaTime;
            // Finished names are collected and removed after the loop, because removing from a
            // Dictionary during foreach throws.
            List<string> over = null;
            foreach (KeyValuePair<string, ClipState> kv in mPlaying)
            {
                ClipState state = kv.Value;
                state.Time += dt * state.Speed;
                if (state.Time < state.Length)
                {
                    continue;
                }
                if (state.Loop)
                {
                    // Wraps by the overshoot: a 2 second looping clip at 2.3 goes on at 0.3; a
                    // zero length stays at 0 instead of taking a remainder by zero.
                    state.Time = state.Length > 0 ? state.Time % state.Length : 0;
                }
                else
                {
                    // A non-looping clip is dropped on the frame its time reaches its length, and
                    // IsPlaying turns false from then on.
                    if (over == null)
                    {
                        over = new List<string>();
                    }
                    over.Add(kv.Key);
                }
            }
            if (over != null)
            {
                for (int i = 0; i < over.Count; ++i)
                {
                    mPlaying.Remove(over[i]);
                }
            }
        }

        internal override void OnDestroy()
        {
            mPlaying.Clear();
            mAnimMotion.Clear();
            base.OnDestroy();
        }

        private void StopAnimations(bool action)
        {
            // Removes clips whose IsAction equals the argument; names are copied first for the
            // same reason as in Update.
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, ClipState> kv in mPlaying)
            {
                if (kv.Value.IsAction == action)
                {
                    names.Add(kv.Key);
                }
            }
            for (int i = 0; i < names.Count; ++i)
            {
                mPlaying.Remove(names[i]);
            }
        }

        /// <summary>
        /// 从模型的动画表找到动画资源, 取它的时长和循环方式
        /// </summary>
        private float GetClipLength(string clipname, out bool loop)
        {
            // With no actor, model or animation data, the result is 1 second without looping; once
            // data exists, its IsLoop is kept even if the clip itself falls back to 1 second.
            loop = false;
            UEActorEntity actor = Entity as UEActorEntity;
            if (actor == null || actor.Model == null)
            {
                return DEFAULT_CLIP_LENGTH;
            }
            UEModelAnimationData data = actor.Model.GetAnimDataByClipName(clipname);
            if (data == null)
            {
                return DEFAULT_CLIP_LENGTH;
            }
            loop = data.IsLoop;
            AnimationClip clip = null;
            if (BelraVexRoot.ResMgr != null && BelraVexRoot.ResMgr.EditLoadMan != null)
            {
                clip = BelraVexRoot.ResMgr.EditLoadMan.GetObjectInResources(data.GetAnimNamePath()) as AnimationClip;
            }
            if (clip == null || clip.length <= 0)
            {
                return DEFAULT_CLIP_LENGTH;
            }
            // Looping is on if either the data or the clip's own wrap mode says so.
            loop |= clip.wrapMode == WrapMode.Loop;
            return clip.length;
        }
    }
}
