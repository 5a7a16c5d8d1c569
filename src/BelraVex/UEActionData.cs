/*
 * UEActionData is the abstract base of the action records: it holds the trigger time and the
 * action type and defines the load, save and copy hooks that subclasses extend. Each subclass
 * shown calls the base method first and then handles its own fields, so the trigger time comes
 * first in their serialized records. CreateActionData maps an action type to a new record of the
 * matching subclass.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////
/// <summary>
/// 以下是类实现部分，这部分与引擎内部实现密相关
/// </summary>
namespace BelraVex
{
    // 动画播放
    // 挂接武器
    // 事件脚本
    // 切换挂件
    /// <summary>
    /// 数据的基类，在编辑器状态的时候保存所有的基本信息
    /// </summary>
    public abstract class UEActionData
    {
        /// <summary>
        /// Time within the action at which the record fires; the editor shows it as a slider on the
        /// action timeline.
        /// </summary>
        protected float mTriggerTime = 0.0f;      // 触发播放时间
        /// <summary>
        /// Fixed by the constructor and readable only inside the assembly; each subclass passes its
        /// own type.
        /// </summary>
        protected UEActionType mActionType;

        public UEActionData(UEActionType type)
        {
            mActionType = type;
        }

        [UEPropertyShow(UEPropertyShowType.ActionTimeSlider)]
        [UEDisplayName("触发时间点")]
        public float TriggerTime { get { return mTriggerTime; } set { mTriggerTime = value; } }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEEntityActionData EntityActionData { get; set; }

        internal UEActionType ActionType { get { return mActionType; } }

        /// <summary>
        /// Empty by default, so subclasses can override it to free what they hold.
        /// </summary>
        internal virtual void Release()
        {
        }

        #region load and save func
        /// <summary>
        /// 加载动作数据
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            // Files of version EE_VERSION_2 keep the trigger time as an integer converted through
            // UEMathUtil.ConvertToFloat, and other versions hold a float. Save always writes the
            // float form.
            if (version == (uint)UEMagicNumber.EE_VERSION_2)
            {
                int triggerTime = fs.Reader.ReadInt32();
                TriggerTime = UEMathUtil.ConvertToFloat(triggerTime);
            }
            else
            {
                TriggerTime = fs.Reader.ReadSingle();
            }


            return true;
        }

        /// <summary>
        /// 保存动作数据
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            // Only the trigger time belongs to the base layout; subclasses append their fields
            // after it.
            fs.Writer.Write(TriggerTime);
            return true;
        }

        /// <summary>
        /// Copies from src into this instance. The base always returns true, so subclass overrides
        /// go on to copy their own fields.
        /// </summary>
        internal virtual bool CloneData(UEActionData src)
        {
            TriggerTime = src.TriggerTime;
            return true;
        }
        #endregion

        /// <summary>
        /// 动作数据工厂方法
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public static UEActionData CreateActionData(UEActionType type)
        {
            // Types without a case here leave data null, so callers must check the result.
            UEActionData data = null;
            switch (type)
            {
                case UEActionType.SceneEffect:
                    {
                        data = new UEActionSceneEffectData();
                    }
                    break;

                case UEActionType.ActorEffect:
                    {
                        data = new UEActionRoleEffectData();
                    }
                    break;

                case UEActionType.ActionSound:
                    {
                        data = new UEActionSoundCompData();
                    }
                    break;
                case UEActionType.AnimationQueue:
                    {
                        data = new UEActionAnimationData();
                    }
                    break;
                case UEActionType.StartOpration:
                    {
                        data = new UEActionStartOprationData();
                    }
                    break;

                case UEActionType.CameraShake:
                    {
                        data = new UEActionCameraShakeData();
                    }
                    break;
                case UEActionType.AttackAction:
                    {
                        data = new UEActionAttackActionData();
                    }
                    break;
                
                case UEActionType.AttachVisible:
                    {
                        data = new UEActionAttachHideData();
                    }
                    break;
                // CameraCurve has a case but creates no record, so it also returns null.
                case UEActionType.CameraCurve:
                    break;
                case UEActionType.AttachSurround: //修改内容“武器环绕”
                    {
                        data = new UEActionAttachSurroundData();
                    }
                    break;
                case UEActionType.AttachHoming://修改内容“武器回归手部”
                    {
                        data = new UEActionAttachHomingData();
                    }
                    break;
            }

            return data;
        }
    }
    /////////////////////////////////////////////////////////////////////////////
}
