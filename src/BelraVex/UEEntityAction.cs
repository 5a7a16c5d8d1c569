/*
 * Holds one timed action of a model: its name, logic layer, life time, loop flag, branch and load
 * priority, plus a list of components that it drives. Playback calls Start once, then Update each
 * frame, which adds the real frame delta to the local time and passes that time to every component
 * until a non-looping action passes its scaled life time. StopAction or OnDestroy ends it early.
 * Start and StopAction both raise the owner's ActionMan.ActionChanged flag. CloneData copies a
 * template into a fresh instance by recreating each component from its ActionType, and Load and
 * Save must keep the same field order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型的一个动作: 一组按时间触发的部件(动画、特效、声音、挂点)
    /// 列表里的是模板, 播放时UEActionMan克隆一个新的
    /// </summary>
    public class UEEntityAction
    {
        /// <summary>
        /// Only stores the param and owner; components arrive later through AddActionComponent,
        /// CloneData or Load.
        /// </summary>
        public UEEntityAction(UEActionParam param, UEModel owner)
        {
            mParam = param;
            Owner = owner;
        }

        #region attribute
        [UEDisplayName("动作名字")]
        public string ActName
        {
            get { return mActName; }
            set { mActName = value; }
        }

        [UEEditorField(UEEditorFieldTypes.ActionLayer)]
        [UEDisplayName("动作逻辑层")]
        public string Layer
        {
            get { return mLayer.ToString(); }
            set
            {
                // Enum.IsDefined with a string matches member names exactly, so only a defined
                // name such as "STANDBY_LAYER" is parsed; any other string is ignored and the old
                // layer stays, while a null value makes IsDefined throw.
                if (Enum.IsDefined(typeof(UEACTIONLAYER), value))
                {
                    mLayer = (UEACTIONLAYER)Enum.Parse(typeof(UEACTIONLAYER), value);
                }
            }
        }

        [UEDisplayName("持续时间")]
        public float LifeTime
        {
            get { return mLifeTime; }
            set { mLifeTime = value; }
        }

        [UEDisplayName("是否循环动作")]
        public bool IsLoop
        {
            get { return mIsLoop; }
            set { mIsLoop = value; }
        }

        /// <summary>
        /// Exposes the live list, so anything added to it directly misses the EntityAct link that
        /// AddActionComponent sets.
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEActionComponent> ListComponent
        {
            get { return mListComponent; }
        }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEModel Owner { get; set; }

        internal UEACTIONLAYER ActionLayer
        {
            get { return mLayer; }
        }

        internal UEActionParam Param
        {
            get { return mParam; }
        }

        // 开始时Entity的位置
        internal Vector3 BeginCastPos { get; private set; }

        // 时间比例, 小于等于0不缩放
        public float Percent { get; set; }

        /// <summary>
        /// Set by Update when time runs out and by StopAction; while true, Update does nothing, and
        /// only Start clears it.
        /// </summary>
        public bool LifeOver { get; set; }

        public float LocalTime
        {
            get { return mLocalTime; }
        }
        #endregion

        /// <summary>
        /// Ready-made delegate for List.Sort that orders by mPriority, highest first.
        /// </summary>
        public static readonly Comparison<UEEntityAction> SortByPriority = ComparePriority;

        /// <summary>
        /// 优先级高的在前
        /// </summary>
        private static int ComparePriority(UEEntityAction left, UEEntityAction right)
        {
            // Comparing right to left reverses the usual ascending order: with priorities cast to
            // 1 and 3, the action with 3 sorts first.
            return ((int)right.mPriority).CompareTo((int)left.mPriority);
        }

        public LOADPRIORITY GetPriority()
        {
            return mPriority;
        }

        public bool IsBranch(int branch)
        {
            // A branch of -1 on either side matches anything: IsBranch(-1) is true for every
            // action, and an action with branch -1 matches any request. Otherwise the numbers must
            // be equal, so a request for 2 against mBranch 0 gives false.
            if (branch == -1 || mBranch == -1)
            {
                return true;
            }
            return branch == mBranch;
        }

        public float GetActionLocalTime()
        {
            return mLocalTime;
        }

        public void AddActionComponent(UEActionComponent comp)
        {
            // Null is ignored; every other component gets this action as its EntityAct before
            // joining the list, and Load and CloneData both go through here to keep that link.
            if (comp == null)
            {
                return;
            }
            comp.EntityAct = this;
            mListComponent.Add(comp);
        }

        /// <summary>
        /// Returns the first component of type T or a subclass, in list order, or null when none
        /// matches.
        /// </summary>
        public T GetActionComponent<T>() where T : UEActionComponent
        {
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                T comp = mListComponent[i] as T;
                if (comp != null)
                {
                    return comp;
                }
            }
            return null;
        }

        #region play
        internal void Start()
        {
            // Time and LifeOver are reset so a finished action can be played again.
            mLocalTime = 0;
            LifeOver = false;
            mPlayLifeTime = mLifeTime;
            // The play length is scaled only when Percent is positive: life time 3 with Percent
            // 0.5 gives 1.5 seconds, while Percent 0 keeps 3.
            if (Percent > 0)
            {
                mPlayLifeTime = mLifeTime * Percent;
            }
            if (Owner != null && Owner.Entity != null)
            {
                // Without an owner entity, BeginCastPos keeps its previous value.
                BeginCastPos = Owner.Entity.Position;
            }
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                // Each component is started and immediately updated with local time 0, so all
                // components see time 0 before Update adds the first frame's delta.
                mListComponent[i].Start();
                mListComponent[i].Update(mLocalTime);
            }
            if (Owner != null && Owner.ActionMan != null)
            {
                Owner.ActionMan.ActionChanged = true;
            }
        }

        /// <summary>
        /// 非循环动作到持续时间后结束; 持续时间为0不自动结束
        /// </summary>
        internal void Update()
        {
            if (LifeOver)
            {
                return;
            }
            // Time advances before the components are updated, so the first Update after Start
            // passes 0 plus the delta, never 0 again.
            mLocalTime += BelraVexRoot.RealTime.DeltaTime;
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                mListComponent[i].Update(mLocalTime);
            }
            // With a play length of 3, the action ends on the first frame where local time reaches
            // 3, after the components have received that time. A looping action, or a play length
            // of 0 or less, never ends here and needs StopAction.
            if (!mIsLoop && mPlayLifeTime > 0 && mLocalTime >= mPlayLifeTime)
            {
                LifeOver = true;
            }
        }

        internal void StopAction()
        {
            // Components get OnDestroy but stay in the list; only OnDestroy below also clears it.
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                mListComponent[i].OnDestroy();
            }
            LifeOver = true;
            if (Owner != null && Owner.ActionMan != null)
            {
                Owner.ActionMan.ActionChanged = true;
            }
        }

        internal void OnDestroy()
        {
            StopAction();
            // Clearing after StopAction ensures each component got its OnDestroy call before being
            // dropped.
            mListComponent.Clear();
        }

        internal void ChangeHanger()
        {
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                mListComponent[i].ChangeHanger();
            }
        }

        /// <summary>
        /// 检查动画是否被别的动作换掉, 换掉了就重新播放
        /// </summary>
        internal bool CheckAnim()
        {
            bool ret = false;
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                UEActionAnimation anim = mListComponent[i] as UEActionAnimation;
                if (anim != null)
                {
                    // The |= keeps checking every animation component after one reports true; the
                    // result is true if any did.
                    ret |= anim.CheckAnim();
                }
            }
            return ret;
        }

        /// <summary>
        /// 模型重新加载后, 把已触发的挂点操作再做一次
        /// </summary>
        internal void ResetHideAction()
        {
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                UEActionStartOpration opration = mListComponent[i] as UEActionStartOpration;
                // Only start operations already triggered are redone.
                if (opration != null && opration.mTriggered)
                {
                    opration.ChangeAttacherHangPoint();
                }
            }
        }

        internal bool ResetAnimSpeed(float speed)
        {
            // Returns true only when at least one animation component exists and all of them
            // accepted the speed; an action without animations returns false, and &= still calls
            // the rest after a failure.
            bool ret = true;
            bool found = false;
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                UEActionAnimation anim = mListComponent[i] as UEActionAnimation;
                if (anim != null)
                {
                    found = true;
                    ret &= anim.ResetAnimSpeed(speed);
                }
            }
            return found && ret;
        }

        /// <summary>
        /// 动作中最高的动画层
        /// </summary>
        internal UEAnimationLayer GetHighestLayer()
        {
            // Keeps the largest layer by enum order; with no owner, no ModelAnimation or no
            // animation components, None is returned.
            UEAnimationLayer highest = UEAnimationLayer.None;
            if (Owner == null || Owner.ModelAnimation == null)
            {
                return highest;
            }
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                UEActionAnimation anim = mListComponent[i] as UEActionAnimation;
                if (anim != null)
                {
                    UEAnimationLayer layer = Owner.ModelAnimation.GetAnimLayerByName(anim.Animation);
                    if (layer > highest)
                    {
                        highest = layer;
                    }
                }
            }
            return highest;
        }

        internal void PreLoad(LOADPRIORITY priority, ASSET_STAY_TYPE staytype)
        {
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                // Every component gets the same priority and stay type.
                mListComponent[i].PreLoad(priority, staytype);
            }
        }
        #endregion

        #region data
        public bool CloneData(UEEntityAction src)
        {
            if (src == null)
            {
                // A null source returns false and leaves this action unchanged.
                return false;
            }
            mActName = src.mActName;
            mLayer = src.mLayer;
            mLifeTime = src.mLifeTime;
            mIsLoop = src.mIsLoop;
            mBranch = src.mBranch;
            mPriority = src.mPriority;
            // Components are rebuilt rather than shared with the source; mParam, Owner and runtime
            // state such as local time are not copied.
            mListComponent.Clear();
            for (int i = 0; i < src.mListComponent.Count; ++i)
            {
                UEActionComponent comp = UEActionComponent.CreateComponent(src.mListComponent[i].ActionType);
                // A component whose type cannot be created or whose CloneData fails is skipped, so
                // the copy may hold fewer components while this still returns true.
                if (comp != null && comp.CloneData(src.mListComponent[i]))
                {
                    AddActionComponent(comp);
                }
            }
            return true;
        }

        /// <summary>
        /// 名字、层、持续时间、循环、系别、优先级, 然后是部件个数和每个部件(类型int + 数据)
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            // The list is cleared before reading, so a failed load leaves the header fields
            // overwritten and only the components read so far.
            mListComponent.Clear();
            mActName = EditSLBinary.LoadString(fs);
            mLayer = (UEACTIONLAYER)fs.Reader.ReadInt32();
            mLifeTime = fs.Reader.ReadSingle();
            mIsLoop = fs.Reader.ReadBoolean();
            mBranch = fs.Reader.ReadInt32();
            mPriority = (LOADPRIORITY)fs.Reader.ReadInt32();
            // The count comes straight from the file; zero gives an action with no components.
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                // Each component is prefixed by its UEActionType as an int, which picks the class
                // before the component reads its own data.
                UEActionType type = (UEActionType)fs.Reader.ReadInt32();
                UEActionComponent comp = UEActionComponent.CreateComponent(type);
                // An unknown type or a failed component load logs and aborts, since the bytes that
                // follow can no longer be located.
                if (comp == null || !comp.Load(fs, version))
                {
                    UELogMan.LogError("load action component error: " + mActName + " type: " + type, LoggerFile.LF_DEFAULT);
                    return false;
                }
                AddActionComponent(comp);
            }
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            // Writes the same field order Load reads; changing one side without the other makes
            // saved files unreadable.
            EditSLBinary.SaveString(fs, mActName);
            fs.Writer.Write((int)mLayer);
            fs.Writer.Write(mLifeTime);
            fs.Writer.Write(mIsLoop);
            fs.Writer.Write(mBranch);
            fs.Writer.Write((int)mPriority);
            fs.Writer.Write(mListComponent.Count);
            for (int i = 0; i < mListComponent.Count; ++i)
            {
                // The type tag goes before the component data so Load can create the right class
                // first.
                fs.Writer.Write((int)mListComponent[i].ActionType);
                mListComponent[i].Save(fs);
            }
            return true;
        }
        #endregion

        private UEActionParam mParam;
        private string mActName = string.Empty;
        private UEACTIONLAYER mLayer = UEACTIONLAYER.STANDBY_LAYER;
        /// <summary>
        /// New actions default to 3 seconds on the standby layer, branch 0, not looping, normal
        /// priority.
        /// </summary>
        private float mLifeTime = 3f;
        private float mPlayLifeTime = 0;
        private bool mIsLoop = false;
        /// <summary>
        /// 0 is an ordinary branch here; only -1 matches every branch in IsBranch.
        /// </summary>
        private int mBranch = 0;
        private LOADPRIORITY mPriority = LOADPRIORITY.NORMAL;
        private float mLocalTime = 0;
        private List<UEActionComponent> mListComponent = new List<UEActionComponent>();
    }
}
