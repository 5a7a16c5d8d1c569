/*
 * Serves as the abstract base for timed logic actions that sit on an action bar, and creates the
 * right subclass for a given action type. A caller supplies the data, through CreateActionData or
 * SetData, and the owning ActionBar. Start then works out the trigger time. Update runs
 * CheckTrigger only while Enable is true, and CheckTrigger calls BeginAction once, when LocalTime
 * reaches PlayTriggerTime; mTriggered blocks any repeat. OnDestroy clears the data, the bar, the
 * flags and the time, so the next cycle starts from scratch.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 逻辑动作部件
    /// </summary>
    public abstract class UEActionBase
    {
        public UEActionBase(UEActionType type)
        {
            mActionType = type;
        }

        #region[---public---]

        [UEEditorField(UEEditorFieldTypes.HasOneChild)]
        public UEActionData ActionData
        {
            get;set;
        }
        internal bool Enable
        {
            get;set;
        }
        internal float PlayTriggerTime
        {
            get;set;
        }
        internal float LocalTime
        {
            get { return mCurrTime; }
            set
            {
                mCurrTime = value;
            }
        }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UELogicActionBar ActionBar
        {
            get { return mActionBar; }
            set { mActionBar = value; }
        }
        /// <summary>
        /// Returns null when no bar is attached, and CanPlay depends on that to refuse to play.
        /// </summary>
        public UEEntity Entity { get { if (mActionBar == null) return null; return mActionBar.Entity; } }

        public void CreateActionData()
        {
            // Uses the type given to the constructor, so the data class matches the action class.
            // It goes through SetData so that subclass overrides still run.
            UEActionData data = UEActionData.CreateActionData(mActionType);
            SetData(data);
        }

        internal T GetData<T>() where T : UEActionData
        {
            // Returns null both when no data is set and when the data is of a different class.
            return ActionData as T;
        }
        internal virtual void SetData(UEActionData data)
        {
            ActionData = data;
        }
        internal virtual void Start()
        {
            // The trigger time is scaled by the bar's Percent only when Percent is positive. For
            // example, TriggerTime 0.5 with Percent 2 gives 1.0, and a Percent of 0 leaves 0.5.
            // Both ActionData and ActionBar must already be set.
            PlayTriggerTime = ActionData.TriggerTime;
            if (ActionBar.Percent > 0)
            {
                PlayTriggerTime = PlayTriggerTime * ActionBar.Percent;
            }
        }
        internal virtual bool BeginAction()
        {
            // The base version only reports CanPlay; each subclass decides whether to act on a
            // false result.
            if (!CanPlay())
            {
                return false;
            }
            return true;
        }
        internal virtual void OnDestroy()
        {
            // Resets every piece of per-run state, so a reused instance goes through Start and
            // CheckTrigger as if new.
            ActionData = null;
            mActionBar = null;
            mTriggered = false;
            Enable = false;
            mCurrTime = 0;
        }
        internal virtual void Update()
        {
            // While Enable is false, the trigger is never checked.
            if (!Enable)
            {
                return;
            }
            CheckTrigger();
        }

        internal void CheckTrigger()
        {
            // Fires at most once per run. With PlayTriggerTime 1.0, a LocalTime of 0.9 returns
            // here, and 1.0 passes. After that, mTriggered stops any second call.
            if (LocalTime < PlayTriggerTime)
            {
                return;
            }

            if (this.mTriggered)
            {
                return;
            }
            // Enable is set before BeginAction, so a subclass can switch it back off inside
            // BeginAction, as the attack and hide actions do.
            Enable = true;
            this.mTriggered = true;
            BeginAction();
            return;
        }

        #endregion

        #region[---internal---]

        internal virtual void ChangeHanger()
        { 
        }

        internal virtual void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        { 
        }

        internal virtual void GetRes(HashSet<string> setRes) {          
        }

        internal virtual void GetResAsset(HashSet<string> setRes)
        {
        }

        #endregion

        #region[---protect---]
        internal virtual bool CanPlay()
        {
            // An action plays only when its entity exists, is loaded and is visible.
            if (Entity == null || !Entity.IsLoaded())
            {
                return false;
            }
            return Entity.Visible;
        }

        /// <summary>
        /// The default reports nothing missing; the animation action overrides this to flag an
        /// empty animation name.
        /// </summary>
        internal virtual bool HasMissing()
        {
            return false;
        }

#endregion

        public static UEActionBase CreateActionBase(UEActionType type)
        {
            UEActionBase actionBase = null;
            // Any type without a case, including CameraCurve, leaves the result null, so callers
            // must check for null.
            switch (type)
            {
                case UEActionType.SceneEffect:
                    actionBase = new UESceneEffectAction();
                    break;
                case UEActionType.ActorEffect:
                    actionBase = new UERoleEffectAction();
                    break;
                case UEActionType.ActionSound:
                    actionBase = new UESoundCompAction();
                    break;
                case UEActionType.AnimationQueue:
                    actionBase = new UEAnimationAction();
                    break;
                case UEActionType.StartOpration:
                    actionBase = new UEStartOprationAction();
                    break;
                case UEActionType.CameraShake:
                    actionBase = new UECameraShakeAction();
                    break;
                case UEActionType.AttackAction:
                    actionBase = new UEAttAction();
                    break;
                case UEActionType.AttachVisible:
                    actionBase = new UEAttachHideAction();
                    break;

                case UEActionType.CameraCurve:
                    break;
                case UEActionType.AttachSurround:
                    actionBase = new UEAttachSurroundAction();
                    break;
                case UEActionType.AttachHoming:
                    actionBase = new UEAttachHomingAction();
                    break;
            }
            return actionBase;
        }
        #region[--member--]
        protected float mCurrTime = 0;

        /// <summary>
        /// This flag is internal so that subclasses in the assembly can check whether the trigger
        /// has already fired.
        /// </summary>
        internal bool mTriggered = false;

        protected UEActionType mActionType;

        protected UELogicActionBar mActionBar;
        #endregion
    }
}
