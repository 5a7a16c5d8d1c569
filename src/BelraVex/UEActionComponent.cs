/*
 * Base class for the parts of an entity action that fire once at a trigger time. Start resets the
 * state and scales the trigger time; the owner then calls Update with the action's local time
 * until the component fires BeginAction. Subclasses extend BeginAction, OnDestroy, CloneData, Load
 * and Save, calling the base first. CreateComponent builds the concrete subclass for a stored
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型动作(UEEntityAction)中的一个部件: 到触发时间时调用BeginAction一次
    /// </summary>
    public class UEActionComponent
    {
        public UEActionComponent(UEActionType type)
        {
            mActionType = type;
        }

        [UEPropertyShow(UEPropertyShowType.ActionTimeSlider)]
        [UEDisplayName("触发时间点")]
        public float TriggerTime { get; set; }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEEntityAction EntityAct { get; set; }

        internal UEActionType ActionType
        {
            get { return mActionType; }
        }

        internal bool Enable { get; set; }

        public UEEntity Entity
        {
            get
            {
                // Null while the component is not attached to an action, or when the action has no
                // owner.
                if (EntityAct == null || EntityAct.Owner == null)
                {
                    return null;
                }
                return EntityAct.Owner.Entity;
            }
        }

        /// <summary>
        /// 正值的Percent按比例缩放触发时间
        /// </summary>
        internal virtual void Start()
        {
            // Must run before Update each time the action plays, because it re-arms the component
            // and recomputes the effective trigger time.
            mTriggered = false;
            Enable = true;
            mPlayTriggerTime = TriggerTime;
            if (EntityAct != null && EntityAct.Percent > 0)
            {
                // For example, TriggerTime 0.5 with Percent 2 fires at 1.0, while a Percent of
                // zero or less keeps 0.5.
                mPlayTriggerTime = TriggerTime * EntityAct.Percent;
            }
        }

        internal virtual void Update(float localtime)
        {
            if (!Enable || mTriggered || localtime < mPlayTriggerTime)
            {
                return;
            }
            // The component is marked as triggered before BeginAction runs, so a failed
            // BeginAction is not retried by later Updates.
            mTriggered = true;
            BeginAction();
        }

        /// <summary>
        /// Entity未加载或不可见时不播放
        /// </summary>
        internal virtual bool BeginAction()
        {
            if (Entity == null || !Entity.IsLoaded())
            {
                return false;
            }
            // The base result is just the visibility. Subclasses return false early when this
            // does.
            return Entity.Visible;
        }

        internal virtual void OnDestroy()
        {
            // Disarms the component, so Update stops firing until Start runs again.
            mTriggered = false;
            Enable = false;
        }

        internal virtual void ChangeHanger()
        {
        }

        internal virtual void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
        }

        internal virtual void GetResAsset(HashSet<string> setRes)
        {
        }

        internal virtual bool HasMissing()
        {
            return false;
        }

        internal virtual bool CloneData(UEActionComponent clone)
        {
            // Rejects a null source or one of a different action type, so subclasses can cast the
            // source once this returns true.
            if (clone == null || clone.ActionType != ActionType)
            {
                return false;
            }
            TriggerTime = clone.TriggerTime;
            return true;
        }

        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            // The trigger time is the first value of every component record, and subclasses read
            // their own fields after it.
            TriggerTime = fs.Reader.ReadSingle();
            return true;
        }

        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            fs.Writer.Write(TriggerTime);
            return true;
        }

        /// <summary>
        /// 按类型创建部件, 不认识的类型为null
        /// </summary>
        public static UEActionComponent CreateComponent(UEActionType type)
        {
            switch (type)
            {
                // Only these four types have components. Any other type, such as CameraShake,
                // gives null, so callers must check the result.
                case UEActionType.AnimationQueue:
                    return new UEActionAnimation();
                case UEActionType.SceneEffect:
                    return new UEActionSceneEffect();
                case UEActionType.ActionSound:
                    return new UEActionSoundComp();
                case UEActionType.StartOpration:
                    return new UEActionStartOpration();
            }
            return null;
        }

        /// <summary>
        /// Internal so that the owning code can read whether the component has fired.
        /// </summary>
        internal bool mTriggered = false;
        protected float mPlayTriggerTime = 0;
        protected UEActionType mActionType;
    }
}
