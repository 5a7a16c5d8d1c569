/*
 * Plays the sound of an action-bar entry once, when the action begins. A looping sound goes
 * through the sound manager's music list and is stopped when the action is destroyed, while any
 * other sound plays once at the entity's position. Volume, pitch and 3D level come from the
 * action's data and are set on the parameters the manager returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 动作条中的声音: 循环的走音乐通道, 动作结束时停止; 否则在Entity位置放一次
    /// </summary>
    public class UESoundCompAction : UEActionBase
    {
        public UESoundCompAction()
            : base(UEActionType.ActionSound)
        {
        }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }
            UEActionSoundCompData adata = GetData<UEActionSoundCompData>();
            if (adata == null || BelraVexRoot.SoundMan == null)
            {
                // Without data or a sound manager, the action disables itself and reports failure.
                Enable = false;
                return false;
            }
            UEAudioParam param = null;
            if (adata.Loop)
            {
                param = BelraVexRoot.SoundMan.PlayMusic(adata.SoundPath);
                // The path is kept so that OnDestroy can stop the loop; StopMusic stops every
                // music entry with this path.
                mLoopPath = adata.SoundPath;
            }
            else
            {
                param = BelraVexRoot.SoundMan.PlaySoundByType(adata.SoundPath, UE_SOUND_TYPE.SOUND_ACTION, Entity.Position);
            }
            if (param != null)
            {
                param.Volume = adata.Volume;
                param.Pitch = adata.Pitch;
                param.Level3D = adata.Is3DLevel ? 1 : 0;
            }
            // The action is disabled after one start, so it does not fire again.
            Enable = false;
            return true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            if (!string.IsNullOrEmpty(mLoopPath) && BelraVexRoot.SoundMan != null)
            {
                BelraVexRoot.SoundMan.StopMusic(mLoopPath);
            }
            mLoopPath = null;
        }

        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            UEActionSoundCompData adata = GetData<UEActionSoundCompData>();
            if (adata != null && !string.IsNullOrEmpty(adata.SoundPath))
            {
                BelraVexRoot.ResMgrImp.PreloadAsset(adata.SoundPath, null, priority, staytype);
            }
        }

        private string mLoopPath;
    }
}
