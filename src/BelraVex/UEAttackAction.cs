/*
 * Moves one attack effect from the caster toward its target, advancing once per Update call at a
 * fixed speed until it reaches the target or runs out of time. Start places the effect at the
 * caster. Update advances CurPos and drags the effect along. Stop, called on arrival or from
 * outside, sets LifeOver and destroys the effect. Start must run before the first Update, since it
 * resets the timer and the position.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 攻击动作: 特效从施法者飞向目标(目标Entity或目标点), 到达后结束
    /// </summary>
    public class UEAttackAction
    {
        // 飞行速度(米/秒)
        public const float FLY_SPEED = 20.0f;
        // 最长飞行时间(秒)
        public const float MAX_FLY_TIME = 5.0f;

        public UEAttackAction(UEAttackActionParam param)
        {
            Param = param;
        }

        public UEAttackActionParam Param { get; private set; }
        public bool LifeOver { get; private set; }
        public Vector3 CurPos { get; private set; }

        public bool Start()
        {
            Vector3 castpos = Vector3.zero;
            // GetPositionByID writes Param.TargetPos into castpos whenever it returns false, so
            // with no caster the effect starts at the target point and finishes on the first
            // Update.
            if (!UEAttackActionEvent.GetPositionByID(Param.CastEntityID, ref castpos, Param.TargetPos, UEAttackActionEvent.DEFAULT_HANG_POINT))
            {
                castpos = Param.TargetPos;
            }
            CurPos = castpos;
            mTime = 0;
            LifeOver = false;
            // With HideRoleEffect set or no AttName, no effect is created; the action still flies
            // and ends, only invisibly.
            if (!Param.HideRoleEffect && !string.IsNullOrEmpty(Param.AttName))
            {
                mEffect = new EffectParam();
                mEffect.Name = Param.AttName;
                mEffect.Position = castpos;
                mEffect.EffectLv = Param.EffectLv;
                mEffect.StayType = Param.StayType;
                mEffect.CanRelease = true;
                UEScene.AddSceneEffect(mEffect);
            }
            return true;
        }

        public void Update()
        {
            if (LifeOver)
            {
                return;
            }
            float dt = BelraVexRoot.RealTime.DeltaTime;
            mTime += dt;
            Vector3 target = GetTargetPos();
            Vector3 dir = target - CurPos;
            float step = FLY_SPEED * dt;
            // Example: at 20 m/s and dt 0.05 the step is 1 m, so a target 3.5 m away is reached on
            // the third frame (2.5, then 1.5, then 0.5 <= 1 snaps to it); the 5 s cap ends the
            // flight even if a moving target keeps ahead.
            if (dir.magnitude <= step || mTime >= MAX_FLY_TIME)
            {
                CurPos = target;
                Stop();
                return;
            }
            CurPos = CurPos + dir.normalized * step;
            // The effect's position and facing are written only once mEffect.Effect is non-null;
            // dir is non-zero here because its length exceeded the step.
            if (mEffect != null && mEffect.Effect != null)
            {
                mEffect.Effect.Position = CurPos;
                mEffect.Effect.Rotation = Quaternion.LookRotation(dir);
            }
        }

        public void Stop()
        {
            // Calling Stop again only sets LifeOver again, since mEffect is already null.
            LifeOver = true;
            if (mEffect != null)
            {
                mEffect.Destroy();
                mEffect = null;
            }
        }

        /// <summary>
        /// 目标Entity还在时跟随它, 否则飞向记录的目标点
        /// </summary>
        private Vector3 GetTargetPos()
        {
            // With UsingBeginTargetPos the fixed point is used and the target entity is ignored;
            // otherwise the entity's current position is looked up every frame, falling back to
            // TargetPos when the entity is gone or the id is 0.
            Vector3 pos = Param.UsingBeginTargetPos ? Param.BeginTargetPos : Param.TargetPos;
            if (!Param.UsingBeginTargetPos)
            {
                UEAttackActionEvent.GetPositionByID(Param.TargetEntityID, ref pos, pos, UEAttackActionEvent.DEFAULT_HANG_POINT);
            }
            return pos;
        }

        private float mTime;
        private EffectParam mEffect;
    }
}
