/*
 * Plays the animation named in the action's data on the actor when the action triggers.
 * SynchronousMotion can re-sync the animation partway through, using the remaining time. OnDestroy
 * asks the bar to stop the animation, and SetAnimName copies the clip length and loop flag into
 * the data inside the editor. Speed comes first from the bar's playSpeed, and otherwise from its
 * Percent.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    public class UEAnimationAction : UEActionBase
    {
        public UEAnimationAction()
            : base(UEActionType.AnimationQueue)
        {
        }

        internal override bool BeginAction()
        {
            // The result of CanPlay is ignored: the animation is attempted and true is returned.
            base.BeginAction();
            PlayAnim();
            return true;
        }
        internal bool SynchronousMotion()
        {
            // Returns false when there is no data, when the name is empty or the literal "null",
            // or when the trigger has not yet fired.
            UEActionAnimationData adata = GetData<UEActionAnimationData>();

            if (adata == null || String.IsNullOrEmpty(adata.Animation)
                || adata.Animation == "null" || !this.mTriggered)
            {
                return false;
            }
            // The remaining time is the clip length minus the time since triggering. For example,
            // AnimTime 2, LocalTime 1.5 and PlayTriggerTime 0.5 give 2 − 1.0 = 1.0; negative
            // results clamp to 0.
            float time = adata.AnimTime - (LocalTime - this.PlayTriggerTime);
            if (time < 0)
            {
                time = 0f;
            }
            // When nothing remains of a non-looping clip, there is nothing to sync.
            if (time == 0f && !ActionBar.IsLoop())
            {
                return false;
            }
            UEAnimationParam param = new UEAnimationParam(adata.Animation);
            // An explicit playSpeed wins. Otherwise, a non-looping clip has its remaining time
            // scaled by Percent, so 1.0 × 0.5 gives a PlayTime of 0.5.
            if (ActionBar.Param.playSpeed > 0)
            {
                param.PlaySpeed = ActionBar.Param.playSpeed;
            }
            else if (ActionBar.Percent > 0 && !ActionBar.IsLoop())
            {
                param.PlayTime = time * ActionBar.Percent;
            }
            // The clip time is the fraction still to play; 1.0 remaining of a 2.0 clip gives 0.5.
            if (time > 0 &&  adata.AnimTime > 0 && !ActionBar.IsLoop())
            {
                param.Cliptime =  time / adata.AnimTime;
            }
            param.IsLoop = ActionBar.IsLoop();
            UEEntityAnimationComponent animcomp = Entity.GetComponent<UEEntityAnimationComponent>();
            if (animcomp == null)
            {
                // Without an animation component the sync fails, and an error is logged.
                UELogMan.LogError("cant find animcomp", LoggerFile.LF_DEFAULT);
                return false;
            }

            return animcomp.SynchronousMotion(param);

        }
        private void PlayAnim()
        {
            UEActionAnimationData adata = GetData<UEActionAnimationData>();
            if (adata == null)
            {
                return;
            }
            // The literal "null" counts as no animation, just like an empty name.
            if (!String.IsNullOrEmpty(adata.Animation) && adata.Animation != "null")
            {
                UEActorEntity entity = Entity as UEActorEntity;
                // Only actor entities can play the animation; any other entity is skipped.
                if (entity == null){ return; }
                UEAnimationParam param = new UEAnimationParam(adata.Animation);
                if (ActionBar.Param.playSpeed > 0)
                {
                    param.PlaySpeed = ActionBar.Param.playSpeed;
                }
                else if (ActionBar.Percent > 0)
                {
                    // When playSpeed is not set, the whole clip length is scaled by Percent,
                    // unlike SynchronousMotion, which scales only the remaining time.
                    param.PlayTime = adata.AnimTime * ActionBar.Percent;
                }
                param.Cliptime = ActionBar.Param.clipTime;
                param.IsLoop = ActionBar.IsLoop();
                entity.PlayActionAnimation(param);
                this.Enable = true;
            }
        }        

        internal override void OnDestroy()
        {
            // The data and the bar are captured before base.OnDestroy clears them, because
            // StopAnim needs both.
            UEActionAnimationData adata = GetData<UEActionAnimationData>();
            UELogicActionBar actionBar = ActionBar;
            base.OnDestroy();
            if (adata == null || actionBar == null)
            {
                return;
            }
            actionBar.StopAnim(adata.Animation);
        }
        internal override bool HasMissing()
        {
            UEActionAnimationData adata = GetData<UEActionAnimationData>();
            if (adata == null){ return false; }
            // Only an empty or null name counts as missing; the literal "null" does not.
            return String.IsNullOrEmpty(adata.Animation);
        }
        protected void SetAnimName()
        {
            // Runs only in the editor. It writes the clip length and loop state found on the bar
            // back into the data.
            if (!BelraVexRoot.IsEditor){
                return;
            }
            UEActionAnimationData adata = GetData<UEActionAnimationData>();
            if (adata == null)
            {
                return;
            }
            if (String.IsNullOrEmpty(adata.Animation) || adata.Animation == "null")
            {
                return;
            }
            float time = ActionBar.GetAnimTimeByAnimName(adata.Animation);
            // A non-positive length leaves the stored AnimTime unchanged.
            if (time > 0)
            {
                adata.AnimTime = time;
            }
            adata.IsLoop = ActionBar.IsAnimLoopOfAnimName(adata.Animation).ToString();
            // Only data marked DynTime pushes the clip length into the bar's lifetime.
            if (!adata.DynTime) { return; }
            ActionBar.SetLifeTimeByAnimName(time);
        }
    }
}
