/*
 * Action component that plays one named animation clip on the owning actor once its trigger time
 * is reached. Speed and looping come from the owning UEEntityAction, so the clip is stretched to
 * match the action's Percent. CheckAnim restarts a clip that stopped after triggering,
 * ResetAnimSpeed changes the speed while it plays, and OnDestroy stops it only if it was ever
 * triggered. Load and Save add the clip name after the base fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型动作中的动画部件
    /// </summary>
    [UEActionTypeName(UEActionType.AnimationQueue)]
    [UEDisplayName("动画")]
    public class UEActionAnimation : UEActionComponent
    {
        public UEActionAnimation()
            : base(UEActionType.AnimationQueue)
        {
            Animation = string.Empty;
        }

        [UEEditorField(UEEditorFieldTypes.ActionAnimation)]
        [UEDisplayName("动画")]
        public string Animation { get; set; }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }
            // Runs only when the base check passes, that is, when the entity is loaded and
            // visible.
            return PlayAnim();
        }

        /// <summary>
        /// 按动作的速度和循环方式播放动画, playSpeed优先于Percent
        /// </summary>
        internal bool PlayAnim()
        {
            UEActorEntity actor = Entity as UEActorEntity;
            // Only actor entities can play animations. Any other entity, or an empty clip name,
            // makes this fail.
            if (actor == null || string.IsNullOrEmpty(Animation))
            {
                return false;
            }
            UEAnimationParam param = new UEAnimationParam(Animation);
            param.IsLoop = EntityAct.IsLoop;
            // An explicit playSpeed wins. Otherwise a non-looping action with Percent 2 plays at
            // speed 0.5, so the clip takes twice as long, like its trigger times. Looping actions
            // ignore Percent.
            if (EntityAct.Param.playSpeed > 0)
            {
                param.PlaySpeed = EntityAct.Param.playSpeed;
            }
            else if (EntityAct.Percent > 0 && !EntityAct.IsLoop)
            {
                param.PlaySpeed = 1.0f / EntityAct.Percent;
            }
            // Cliptime is passed straight through from the action parameters.
            param.Cliptime = EntityAct.Param.clipTime;
            return actor.PlayActionAnimation(param);
        }

        /// <summary>
        /// 已触发但动画不在播时重新播放
        /// </summary>
        internal bool CheckAnim()
        {
            if (!mTriggered)
            {
                return false;
            }
            UEActorEntity actor = Entity as UEActorEntity;
            // No replay happens while the clip is still playing or when the actor has no animation
            // component.
            if (actor == null || actor.AnimationComp == null || actor.AnimationComp.IsPlaying(Animation))
            {
                return false;
            }
            return PlayAnim();
        }

        internal bool ResetAnimSpeed(float speed)
        {
            UEActorEntity actor = Entity as UEActorEntity;
            if (actor == null || actor.AnimationComp == null)
            {
                return false;
            }
            return actor.AnimationComp.ResetActionAnimSpeed(Animation, speed);
        }

        internal override void OnDestroy()
        {
            UEActorEntity actor = Entity as UEActorEntity;
            // mTriggered keeps this from stopping a clip that this component never started.
            if (mTriggered && actor != null && actor.AnimationComp != null)
            {
                actor.AnimationComp.StopActionAnimation(Animation);
            }
            base.OnDestroy();
        }

        internal override bool CloneData(UEActionComponent clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }
            // Copies from the given component into this one. The base call has already checked
            // that it is the same action type, so the cast does not yield null.
            Animation = (clone as UEActionAnimation).Animation;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            // The clip name follows the trigger time written by the base class, the same order
            // Save uses.
            Animation = EditSLBinary.LoadString(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, Animation);
            return true;
        }
    }
}
