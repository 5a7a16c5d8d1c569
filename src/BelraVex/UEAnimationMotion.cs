/*
 * Wraps one Unity AnimationState together with a play state.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// One animation of an entity and whether it plays.
    /// </summary>
    public class UEAnimationMotion
    {
        public enum MOTION_STATE
        {
            STOP,
            PLAY,
            PAUSE,
        }

        private AnimationState mAnimState;

        public UEAnimationMotion(AnimationState animState)
        {
            mAnimState = animState;
            // Starts stopped. Nothing here changes State, so callers set it as they play, pause or
            // stop.
            State = MOTION_STATE.STOP;
        }

        public MOTION_STATE State { get; set; }

        public AnimationState GetAnimState()
        {
            return mAnimState;
        }

        public MOTION_STATE GetState()
        {
            // Same value as the State property.
            return State;
        }
    }
}
