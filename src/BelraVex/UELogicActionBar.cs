/*
 * Drives one configured action on a model: it owns the action data, builds one component per data
 * entry, and times those components. Start records the cast and target positions, works out the
 * action's life time from the data, the requested play time or a preset Percent, and starts every
 * component. Update advances a local clock by real frame time, hands that time to each component,
 * and marks the action over once a non-looping life time runs out. The remaining methods read
 * animation details from the owner model and edit, clone, load and save the action data for the
 * editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UELogicActionBar : UEBaseComponent
    {
        private UEEntityActionData mActData;

        //动作组件列表
        private List<UEActionBase> mListComponent = new List<UEActionBase>();

        /// <summary>
        /// Play options given at construction; playTime and targetentityid feed Start and
        /// RecordPosition.
        /// </summary>
        private UEActionParam mParam;

        private float mLocalTime;

        /// <summary>
        /// Life time in seconds, computed in Start; zero or less means the action never ends by
        /// time.
        /// </summary>
        private float mActionLifeCycleTime = 0;

        /// <summary>
        /// Scale applied to the configured life time. Zero means unset, in which case Start may
        /// derive it from playTime.
        /// </summary>
        protected float mPercent = 0f;

        protected bool mForceStop = false;

        public UELogicActionBar(UEActionParam param, UEModel model)
        {
            this.mParam = param;
            this.Owner = model;
        }

        internal UEActionParam Param
        {
            get { return this.mParam; }
        }

        internal Vector3 BeginCastPos
        {
            get;
            set;
        }

        internal Vector3 BeginTargetPos
        {
            get;
            set;
        }

        [UEEditorField(UEEditorFieldTypes.HasOneChild)]
        public UEEntityActionData ActionData
        {
            get
            {
                return this.mActData;
            }
            set
            {
                this.mActData = value;
            }
        }

        /// <summary>
        /// 本动作配置的LIVETIME会乘以该比例系数
        /// </summary>
        internal float Percent
        {
            get { return this.mPercent; }
            set { this.mPercent = value; }
        }

        internal float LocalTime
        {
            get { return this.mLocalTime; }
            set { this.mLocalTime = value; }
        }

        internal UEModel OwnerModel
        {
            get
            {
                return (this.Owner as UEModel);
            }
        }

        internal UEACTIONLAYER ActionLayer
        {
            get
            {
                return this.ActionData.ActionLayer;
            }
        }

        /// <summary>
        /// 实体
        /// </summary>
        internal UEEntity Entity
        {
            get
            {
                if (null == this.Owner)
                {
                    return null;
                }

                return (this.Owner as UEModel).Entity;
            }
        }

        internal bool IsActionBar(string actname)
        {
            if (null == this.mActData)
            {
                return false;
            }

            return this.mActData.ActName.Equals(actname);
        }

        internal LOADPRIORITY GetPriority()
        {
            if (null == this.mActData)
            {
                return LOADPRIORITY.LOW;
            }

            return this.mActData.GetPriority();
        }

        internal bool IsLoop()
        {
            if (null == this.mActData)
            {
                return false;
            }

            return this.mActData.IsLoop;
        }

        /// <summary>
        /// With no data, every branch matches.
        /// </summary>
        public bool IsBranch(int branch)
        {
            if (null == this.mActData)
            {
                //默认都返回TRUE
                return true;
            }

            return this.mActData.IsBranch(branch);
        }

        public float GetActionLocalTime()
        {
            return this.mLocalTime;
        }

        internal bool SetActionData(UEEntityActionData data)
        {
            if (null == data)
            {
                return false;
            }

            // Entries for which CreateActionBase returns no component are skipped, so the
            // component list can be shorter than the data list.
            this.mActData = data;

            this.mListComponent.Clear();
            for (int i = 0; i < data.LstData.Count; ++i)
            {
                UEActionBase component = UEActionBase.CreateActionBase(data.LstData[i].ActionType);
                if (null != component)
                {
                    component.ActionBar = this;
                    component.SetData(data.LstData[i]);
                    this.mListComponent.Add(component);
                }
            }

            return true;
        }

        /// <summary>
        /// Destroys and drops all components and marks the action over; ClearData is separate, so
        /// the data stays.
        /// </summary>
        internal void StopAction()
        {
            this.DestroyActComponent();
            this.LifeOver = true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            this.StopAction();
            // OnDestroy ends with ClearData, so the bar holds no data afterwards.
            this.ClearData();
        }

        internal override void Update()
        {
            base.Update();
            // Time advances only while the entity exists with its resources loaded, data is set,
            // and the action is enabled and not over. Pausing through Enable therefore freezes the
            // local clock.
            if (null == this.Entity)
                return;

            if (this.Entity.ResStatus != ResStatus.OK)
                return;

            if (null == this.ActionData)
            {
                return;
            }

            if (this.LifeOver || !this.Enable)
            {
                return;
            }

            // All components see the same local time, which is the number of seconds since Start.
            this.mLocalTime += BelraVexRoot.RealTime.DeltaTime;
            for (int i = 0; i < this.mListComponent.Count; ++i)
            {
                UEActionBase component = this.mListComponent[i];
                component.LocalTime = this.mLocalTime;
                component.Update();
            }

            // Looping actions and actions with no positive life time never end here. In the editor
            // the components are destroyed at once; otherwise only LifeOver is set and the
            // components stay in the list.
            if (!ActionData.IsLoop && mActionLifeCycleTime > 0 && mLocalTime >= mActionLifeCycleTime)
            {
                if (BelraVexRoot.IsEditor)
                {
                    StopAction();
                }
                else
                {
                    LifeOver = true;
                }
            }
        }

        internal void Reset()
        {
            // Destroys the components but keeps them in the list, then clears the data, so Start
            // does nothing until new data is set.
            this.DestroyActComponent(true);
            this.ClearData();
            this.LifeOver = false;
        }

        internal override void Start()
        {
            if (null == this.mActData)
            {
                return;
            }

            this.RecordPosition();
            this.mActionLifeCycleTime = UEActionDef.FixCorrectTime(this.mActData.LiftTime);
            this.mLocalTime = 0f;
            // Example: a configured life of 4 s with a playTime of 2000 gives Percent = 2000 / 4 *
            // 0.001 = 0.5 and a life of 2 s. A preset Percent of 0.5 instead scales 4 s to 2 s
            // directly, and playTime is then ignored.
            if (mPercent == 0f)
            {
                // A playTime of zero, or a configured life of zero, leaves Percent at zero and the
                // life unchanged.
                if (mParam.playTime > 0 && !UEMathUtil.FloatEqual(this.mActionLifeCycleTime, 0))
                {
                    // playTime is in milliseconds, hence the 0.001 factor, which also turns the
                    // new life into seconds.
                    mPercent = this.mParam.playTime / this.mActionLifeCycleTime * 0.001f;
                    this.mActionLifeCycleTime = this.mParam.playTime * 0.001f;
                }
            }
            else
            {
                mActionLifeCycleTime = mActionLifeCycleTime * mPercent;
            }

            for (int i = 0; i < this.mListComponent.Count; ++i)
            {
                // Each component starts at local time zero and checks its trigger right away.
                this.mListComponent[i].Start();
                this.mListComponent[i].LocalTime = mLocalTime;
                this.mListComponent[i].CheckTrigger();
            }

            // LifeOver is cleared only after the components start, and then the model's action
            // manager is told about the change.
            this.LifeOver = false;

            //通知状态机
            if (null != OwnerModel && null != OwnerModel.ActionBarMan)
            {
                OwnerModel.ActionBarMan.OnActionChanged();
            }
        }

        internal void RecordPosition()
        {
            this.BeginCastPos = this.Entity.Position;
            // Without a target id, or when the id is not found, BeginTargetPos keeps its previous
            // value, which is zero after ClearData.
            if (0 != this.Param.targetentityid)
            {
                UEEntity target = BelraVexRoot.Scene.GetEntityByID(this.Param.targetentityid);
                if (null != target)
                {
                    this.BeginTargetPos = target.Position;
                }
            }
        }

        public bool HasMissing()
        {
            // Stops at the first component that reports a missing resource; an empty list reports
            // none.
            bool foundMissing = false;
            for (int i = 0; i < this.mListComponent.Count; ++i)
            {
                if (this.mListComponent[i].HasMissing())
                {
                    foundMissing = true;
                    break;
                }
            }
            return foundMissing;
        }

        public UEAnimationLayer GetHighestLayer()
        {
            UEAnimationLayer itemp = UEAnimationLayer.None;
            UEActorEntity entity = this.Entity as UEActorEntity;
            if (ActionData == null)
                return itemp;

            return ActionData.GetHighestLayer(this.Entity as UEActorEntity);
        }


        /// <summary>
        /// Resets data and timing so the bar can be reused; the component list is left alone.
        /// </summary>
        internal void ClearData()
        {
            this.mActData = null;
            this.mActionLifeCycleTime = 0;
            this.BeginCastPos = Vector3.zero;
            this.BeginTargetPos = Vector3.zero;
            this.LocalTime = 0;
            this.mForceStop = false;
            this.mPercent = 0f;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            // Always replaces the data. The components are not rebuilt here, so SetActionData is
            // needed before Start can use them.
            this.mActData = new UEEntityActionData(this);
            return this.mActData.Load(fs, version);
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if (null == this.mActData)
            {
                return false;
            }

            return this.mActData.Save(fs);
        }

        private void DestroyActComponent(bool onlyDestory = false)
        {
            for (int i = 0; i < this.mListComponent.Count; ++i)
            {
                this.mListComponent[i].OnDestroy();
            }
            // Reset passes true to keep the destroyed components listed; every other caller clears
            // the list.
            if (onlyDestory == false)
            {
                this.mListComponent.Clear();
            }
        }

        internal void ChangeHanger()
        {
            for (int i = 0; i < this.mListComponent.Count; ++i)
            {
                this.mListComponent[i].ChangeHanger();
            }
        }

        internal bool CheckAnim()
        {
            bool getAnim = false;
            // Every animation component is asked, without stopping at the first match, and the
            // result is true if any of them returned true.
            for (int i = 0; i < this.mListComponent.Count; ++i)
            {
                UEAnimationAction act = this.mListComponent[i] as UEAnimationAction;
                if (act != null)
                {
                    if (act.SynchronousMotion())
                    {
                        getAnim = true;
                    }
                }
            }

            return getAnim;
        }

        internal bool ResetAnimSpeed(float speed)
        {
            UEEntityAnimationComponent compent = this.Entity.GetComponent<UEEntityAnimationComponent>();
            if (null == compent)
            {
                return false;
            }

            // Results are combined with AND: the result is false if any animation fails to reset,
            // and true when there are no animation components.
            bool iRet = true;
            for (int i = 0; i < this.mListComponent.Count; ++i)
            {
                UEAnimationAction action = this.mListComponent[i] as UEAnimationAction;
                if (action != null)
                {
                    UEActionAnimationData data = action.GetData<UEActionAnimationData>();
                    if (data != null)
                    {
                        iRet &= compent.ResetActionAnimSpeed(data.Animation, speed);
                    }
                }
            }

            return iRet;
        }

        internal void StopAnim(string name)
        {
            UEEntityAnimationComponent compent = this.Entity.GetComponent<UEEntityAnimationComponent>();
            if (null == compent)
            {
                return;
            }

            compent.StopActionAnimation(name);
        }

        public List<string> GetAnimationClipPathNameList()
        {
            // Both clip-list getters return null when the entity has no UEModel component.
            UEModel model = this.Entity.GetComponent<UEModel>();
            if (null == model)
            {
                return null;
            }
            
            return model.GetAnimationClipPathNameList();
        }

        public List<string> GetAnimationClipNameList()
        {
            UEModel model = this.Entity.GetComponent<UEModel>();
            if (null == model)
            {
                return null;
            }

            return model.GetAnimationClipList();
        }

        internal void SetLifeTimeByAnimName(float time)
        {
            // Editor only; non-positive times are ignored. The new LiftTime is read by the next
            // Start, not by the running action.
            if (!BelraVexRoot.IsEditor || null == this.mActData)
            {
                return;
            }

            if (time <= 0)
            {
                return;
            }

            this.mActData.LiftTime = time;
        }

        public bool CloneData(UELogicActionBar src)
        {
            if (null == this.ActionData)
            {
                this.ActionData = new UEEntityActionData(this);
            }
            // Copies the source's data into this bar's own data object and rebuilds the components
            // from it; always returns true.
            this.ActionData.CloneData(src.ActionData);
            this.SetActionData(this.ActionData);

            return true;
        }

        public void SetEnable()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }

            // The new Enable value is passed to PauseAnimation on the actor's animation component.
            this.Enable = !this.Enable;
            (this.Entity as UEActorEntity).AnimationComp.PauseAnimation(this.Enable);
        }

        /// <summary>
        /// Returns the clip length in seconds from the loaded AnimationClip, or 0 when the model,
        /// animation data, resource manager or clip is missing.
        /// </summary>
        internal float GetAnimTimeByAnimName(string name)
        {
            UEModel model = this.Owner as UEModel;
            if (null == model)
            {
                return 0;
            }

            UEModelAnimationData data = model.GetAnimDataByClipName(name);
            if (null == data)
            {
                return 0;
            }

            UEResourceMan man = BelraVexRoot.ResMgr;
            if (null == man)
            {
                return 0;
            }

            AnimationClip clip = man.GetObjectInResources(data.GetAnimNamePath()) as AnimationClip;
            if (null != clip)
            {
                return clip.length;
            }

            return 0;
        }

        internal bool IsAnimLoopOfAnimName(string name)
        {
            UEModel model = this.Owner as UEModel;
            if (null == model)
            {
                return false;
            }

            UEModelAnimationData data = model.GetAnimDataByClipName(name);
            if (null == data)
            {
                return false;
            }

            UEResourceMan man = BelraVexRoot.ResMgr;
            if (null == man)
            {
                return false;
            }

            AnimationClip clip = man.GetObjectInResources(data.GetAnimNamePath()) as AnimationClip;
            // True only for a loaded clip whose wrap mode is Loop.
            if (null != clip && clip.wrapMode == WrapMode.Loop)
            {
                return true;
            }

            return false;
        }

        public void AddAction(UEActionData data = null)
        {
            if (null == this.mActData)
            {
                this.mActData = new UEEntityActionData(this);
            }
            if (null == data)
            {
                // When no data is given, an AnimationQueue entry is added.
                data = UEActionData.CreateActionData(UEActionType.AnimationQueue);
            }
            this.mActData.AddActionData(data);
            // Rebuilding clears and recreates every component, not only the new one.
            this.SetActionData(this.mActData);
        }

        public UEActionData GetActionData( int nIndex )
        {
            if ( null == this.ActionData )
            {
                return null;
            }

            return this.ActionData.GetActionData( nIndex );
        }

        internal T GetActionData<T>() where T : UEActionData
        {
            if (null == this.ActionData)
            {
                return null;
            }

            return this.ActionData.GetActionData<T>();
        }

        public int GetDataCount()
        {
            if ( null == this.ActionData )
            {
                return 0;
            }

            return this.ActionData.GetDataCount();
        }

        public void DelActionData( int nIndex )
        {
            if ( null == this.ActionData )
            {
                return;
            }

            // The index is checked against the component list, and the same index is then removed
            // from the data, so both lists must stay aligned.
            if (nIndex < 0 || nIndex >= this.mListComponent.Count)
            {
                BelraVex.UELogMan.LogError("DelActionData error: " + nIndex, LoggerFile.LF_DEFAULT);
                return;
            }

            this.mListComponent[nIndex].OnDestroy();
            this.mListComponent.RemoveAt(nIndex);

            this.ActionData.DelData( nIndex );
        }
    }
}
