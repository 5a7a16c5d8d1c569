/*
 * Plays a scene effect as one step of an action bar. When the action begins, it places the effect
 * once at a position and rotation taken either from the bar's cast position or from the entity
 * plus an offset. It can optionally snap that position to the ground. The effect does not follow
 * the entity afterwards. Its param is kept, and that param is destroyed together with the action.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 动作条中的场景特效: 在Entity的位置(加偏移)放一个特效, 之后不跟随
    /// </summary>
    public class UESceneEffectAction : UEActionBase
    {
        public UESceneEffectAction()
            : base(UEActionType.SceneEffect)
        {
        }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }
            UEActionSceneEffectData adata = GetData<UEActionSceneEffectData>();
            // With no data or with effects turned off, nothing is placed. The action still counts
            // as started.
            if (adata == null || !ActionBar.Param.showeffect)
            {
                Enable = false;
                return true;
            }
            Vector3 pos;
            Quaternion rot;
            if (adata.UsingBeginCastPos)
            {
                pos = ActionBar.BeginCastPos;
                // At the cast position, the rotation comes only from the data and ignores the
                // entity's facing.
                rot = Quaternion.Euler(adata.Rot);
            }
            else
            {
                Vector3 offset = adata.Offset;
                if (adata.OffsetFollow)
                {
                    // A following offset is turned by the entity's rotation. For example, offset
                    // (0,0,2) on an entity turned 90° about Y becomes (2,0,0).
                    offset = Entity.Rotation * offset;
                }
                pos = Entity.Position + offset;
                // RotFollow applies the data rotation on top of the entity's facing. Otherwise the
                // data rotation is used alone.
                rot = adata.RotFollow ? Entity.Rotation * Quaternion.Euler(adata.Rot) : Quaternion.Euler(adata.Rot);
            }
            if (adata.SetToGround && BelraVexRoot.Scene != null)
            {
                // Only the height is replaced, using the scene's ground test, and x and z are
                // kept.
                pos.y = BelraVexRoot.Scene.GetGroundHeight(pos);
            }
            mEffectParam = new EffectParam();
            mEffectParam.Name = adata.EffectName;
            mEffectParam.EffectLv = ActionBar.Param.effectlv;
            mEffectParam.Position = pos;
            mEffectParam.Rotation = rot;
            mEffectParam.StayType = Entity.StayType;
            mEffectParam.CanRelease = false;
            // The param is kept in mEffectParam so OnDestroy can destroy it. AddSceneEffect also
            // stores the created effect on it.
            UEScene.AddSceneEffect(mEffectParam);
            // All the work happens at start, so the action turns itself off at once.
            Enable = false;
            return true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            if (mEffectParam != null)
            {
                mEffectParam.Destroy();
                mEffectParam = null;
            }
        }

        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            UEActionSceneEffectData adata = GetData<UEActionSceneEffectData>();
            if (adata != null && BelraVexRoot.EffectMan != null)
            {
                BelraVexRoot.EffectMan.PreCacheEffect(adata.EffectName, priority, staytype);
            }
        }

        internal override void GetResAsset(HashSet<string> setRes)
        {
            UEActionSceneEffectData adata = GetData<UEActionSceneEffectData>();
            if (adata != null && !string.IsNullOrEmpty(adata.EffectName))
            {
                setRes.Add(adata.EffectName);
            }
        }

        private EffectParam mEffectParam;
    }
}
