/*
 * Plays a character effect as one step of an action bar. When the action begins, it adds the
 * effect to the action's entity at a bind point and remembers the returned id and the entity. When
 * the action is destroyed, it removes the effect through that remembered entity, unless the data
 * says the effect should outlive the action. PreLoad and GetResAsset expose the effect name so it
 * can be cached or gathered ahead of time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 动作条中的角色特效: 挂在Entity的绑定点上; DestroyByAction时随动作结束删除
    /// </summary>
    public class UERoleEffectAction : UEActionBase
    {
        public UERoleEffectAction()
            : base(UEActionType.ActorEffect)
        {
        }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }
            UEActionRoleEffectData adata = GetData<UEActionRoleEffectData>();
            // The effect is skipped when there is no data, when effects are turned off, or when
            // character effects are hidden. Returning true still lets the action count as started.
            if (adata == null || !ActionBar.Param.showeffect || ActionBar.Param.hideroleeffect)
            {
                Enable = false;
                return true;
            }
            EffectParam param = new EffectParam();
            param.Name = adata.EffectName;
            param.BindPoint = adata.BindPoint;
            param.FollowBindPoint = adata.AttachToActor;
            param.EffectLv = ActionBar.Param.effectlv;
            param.StayType = Entity.StayType;
            mEffectID = Entity.AddEffect(param);
            // The entity is stored with the id so that OnDestroy removes the effect from the same
            // entity it was added to.
            mEntity = Entity;
            // The action does all its work at start, so it turns itself off right after adding the
            // effect.
            Enable = false;
            return true;
        }

        internal override void OnDestroy()
        {
            UEActionRoleEffectData adata = GetData<UEActionRoleEffectData>();
            // Removal needs a non-zero id, so an effect that was never added is left alone. If the
            // data is missing, the effect is removed by default.
            if (mEffectID != 0 && mEntity != null && (adata == null || adata.DestroyByAction))
            {
                mEntity.RemoveEffect(mEffectID);
            }
            // Both fields are reset even when nothing was removed, so a second OnDestroy does
            // nothing.
            mEffectID = 0;
            mEntity = null;
            base.OnDestroy();
        }

        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            UEActionRoleEffectData adata = GetData<UEActionRoleEffectData>();
            if (adata != null && BelraVexRoot.EffectMan != null)
            {
                BelraVexRoot.EffectMan.PreCacheEffect(adata.EffectName, priority, staytype);
            }
        }

        internal override void GetResAsset(HashSet<string> setRes)
        {
            UEActionRoleEffectData adata = GetData<UEActionRoleEffectData>();
            if (adata != null && !string.IsNullOrEmpty(adata.EffectName))
            {
                setRes.Add(adata.EffectName);
            }
        }

        private long mEffectID;
        private UEEntity mEntity;
    }
}
