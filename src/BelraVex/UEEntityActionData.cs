/*
 * Describes one action bar: its own version, logic layer, name, lifetime, loop flag, branch and
 * load priority, plus an ordered list of child action data. Load reads these from a binary file,
 * with fields that depend on the file version. Each child is rebuilt from a type id that comes
 * before its data. Save always writes the newest layout. CloneData makes a deep copy by creating
 * new children of the same types. Both Load and CloneData set each child's EntityActionData back
 * to this object.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    public class UEEntityActionData
    {
        public UEEntityActionData(UELogicActionBar actionbar) { ActionBar = actionbar; }

        [UEDisplayName("版本号")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public int Version
        {
            get { return mVersion; }
            set
            {
                mVersion = value;
            }
        }
        
        [UEDisplayName("动作条的名字")]
        public string ActName
        {
            get { return mActName; }
            set
            {
                mActName = value;
            }
        }

        /// <summary>
        /// 动作逻辑层
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.ActionLayer)]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("动作逻辑层")]
        public string Layer
        {
            // The string form is the enum name. The setter ignores any name that is not defined in
            // UEACTIONLAYER, so the current layer stays.
            get { return mLayer.ToString(); }
            set
            {
                if (Enum.IsDefined(typeof(UEACTIONLAYER), value))
                {
                    mLayer = (UEACTIONLAYER)Enum.Parse(typeof(UEACTIONLAYER), value);
                }
            }
        }

        /// <summary>
        /// Backed by mLifeTime, which starts at 3.
        /// </summary>
        [UEDisplayName("持续时间")]
        public float LiftTime
        {
            get { return mLifeTime; }
            set
            {
                mLifeTime = value;
            }
        }

        [UEDisplayName("是否循环动作")]
        public bool IsLoop
        {
            get { return mIsLoop; }
            set
            {
                mIsLoop = value;
            }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.ActionBranch)]
        [UEDisplayName("系别")]
        public string Branch
        {
            get { return mBranch.ToString(); }
            set
            {
                // Int32.Parse throws on text that is not a number.
                mBranch = Int32.Parse(value);
            }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.ActionPriority)]
        [UEDisplayName("优先级")]
        public string Priority
        {
            get { return mPriority.ToString(); }
            set
            {
                // Enum.Parse throws on a name that is not defined, unlike the Layer setter, which
                // ignores it.
                mPriority = (LOADPRIORITY)Enum.Parse(typeof(LOADPRIORITY), value);
            }
        }

        [UEPropertyShow(UEPropertyShowType.ShowHelpBoxDesc)]
        [UEDisplayName("如果有2个及以上动作的时候一定要注意动作的协接时间，前一个动作的结束时间和下一个动作的开始播放时间的匹配问题")]
        public string Explain { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEActionData> LstData
        {
            get { return mLstData; }
            set { mLstData = value; }
        }

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UELogicActionBar ActionBar
        {
            get;set;
        }

        internal UEACTIONLAYER ActionLayer
        {
            get { return mLayer; }
        }

        internal LOADPRIORITY GetPriority()
        {
            return mPriority;
        }

        public bool IsBranch(int branch)
        {
            // A branch of -1 on either side matches anything. For example, IsBranch(2) is true
            // when mBranch is -1 or 2, and false when it is 3.
            if (branch == -1 || mBranch == -1)
            {
                return true;
            }
            return branch == mBranch;
        }

        /// <summary>
        /// 添加动作数据
        /// </summary>
        /// <param name="comp"></param>
        public void AddActionData(UEActionData comp)
        {
            LstData.Add(comp);
        }

        /// <summary>
        /// 获取动作数据
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        public UEActionData GetActionData(int nIndex)
        {
            // Throws for an index outside the list.
            return LstData[nIndex];
        }

        /// <summary>
        /// Returns the first child of type T in list order, or null if there is none.
        /// </summary>
        internal T GetActionData<T>() where T : UEActionData
        {
            for (int i = 0; i < LstData.Count; i++)
            {
                UEActionData data = LstData[i];
                T ret = data as T;
                if (ret != null) return ret;
            }
            return null;
        }

        public int GetDataCount()
        {
            return LstData.Count;
        }

        public void DelData(int nIndex)
        {
            LstData.RemoveAt(nIndex);
        }

        public UEAnimationLayer GetHighestLayer(UEActorEntity act)
        {
            // Starts at None and keeps the greatest layer found, by enum value, among the
            // animation children. It returns None when the actor, model or animation is missing.
            UEAnimationLayer highest = UEAnimationLayer.None;
            if (act == null || act.Model == null){ return highest; }
            UEModelAnimation anim = act.Model.ModelAnimation;
            if (anim == null){ return highest; }
            for (int i = 0; i < mLstData.Count; ++i)
            {
                UEActionAnimationData adata = mLstData[i] as UEActionAnimationData;
                if (adata != null)
                {
                    UEAnimationLayer layer = anim.GetAnimLayerByName(adata.Animation);
                    if (highest < layer)
                        highest = layer;
                }
            }
            return highest;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            // The children are cleared first, so a load replaces the list and does not add to it.
            LstData.Clear();
            mVersion = fs.Reader.ReadInt32();
            // Version 11 and later store the layer as an integer. Earlier versions store its name,
            // which goes through the Layer setter, so an unknown name keeps the previous layer.
            if (version >= 11)
            {
                mLayer = (UEACTIONLAYER)fs.Reader.ReadInt32();
            }
            else
            {
                Layer = EditSLBinary.LoadString(fs);
            }
            ActName = EditSLBinary.LoadString(fs);
            mLifeTime = fs.Reader.ReadSingle();
            IsLoop = fs.Reader.ReadBoolean();
            // The branch is present only above version 5, and the priority only above version 6.
            // Older files keep the current values, which are 0 and NORMAL on a new instance.
            if (version > 5)
            {
                mBranch = fs.Reader.ReadInt32();
            }
            if (version > 6)
            {
                mPriority = (LOADPRIORITY)fs.Reader.ReadInt32();
            }

            int nCount = fs.Reader.ReadInt32();
            for (int i = 0; i < nCount; i++)
            {
                // Each child starts with its type id, which picks the data class to create. A
                // child that cannot be created, or fails to load, is left out of the list.
                UEActionType type = (UEActionType)fs.Reader.ReadInt32();
                UEActionData comp = UEActionData.CreateActionData(type);
                if (comp != null)
                {
                    if (comp.Load(fs, version))
                    {
                        comp.EntityActionData = this;
                        LstData.Add(comp);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            // Writes every field, including the layer as an integer, the branch and the priority.
            // The output follows the layout Load expects for version 11 and later.
            fs.Writer.Write(this.mVersion);
            fs.Writer.Write((Int32)mLayer);
            EditSLBinary.SaveString(fs, this.ActName);
            fs.Writer.Write(this.mLifeTime);
            fs.Writer.Write(this.IsLoop);
            fs.Writer.Write(this.mBranch);
            fs.Writer.Write((Int32)this.mPriority);
            int nCount = LstData.Count;
            fs.Writer.Write(nCount);
            for (int i = 0; i < nCount; i++)
            {
                // The type id goes before each child's data, matching how Load picks the class.
                fs.Writer.Write((int)LstData[i].ActionType);
                LstData[i].Save(fs);
            }

            return true;
        }

        /// <summary>
        /// 克隆动作数据
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public bool CloneData(UEEntityActionData src)
        {
            // Layer and Priority are copied through their string properties, converted to text and
            // parsed back. ActionBar is not copied.
            mVersion = src.mVersion;
            ActName = src.ActName;
            mLifeTime = src.mLifeTime;
            Layer = src.Layer;
            IsLoop = src.IsLoop;
            mBranch = src.mBranch;
            Priority = src.Priority;
            mLstData.Clear();
            for (int i = 0; i < src.LstData.Count; i++)
            {
                // Each child is a new object of the same type filled by CloneData, so the two bars
                // never share children.
                UEActionData actionData = UEActionData.CreateActionData(src.LstData[i].ActionType);
                if (actionData != null)
                {
                    if (actionData.CloneData(src.LstData[i]))
                    {
                        actionData.EntityActionData = this;
                        mLstData.Add(actionData);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The bar's own stored version, kept separate from the file version passed to Load.
        /// </summary>
        protected int mVersion = 0;              /// 版本号

        string mActName;                         /// 动作条名字
        UEACTIONLAYER mLayer;                    /// 动作所在逻辑层  
        bool mIsLoop = false;
        /// <summary>
        /// Defaults to 0, so IsBranch matches a query only for 0 or -1 until a branch is loaded or
        /// set.
        /// </summary>
        int mBranch = 0;
        float mLifeTime = 3f;
        LOADPRIORITY mPriority = LOADPRIORITY.NORMAL;
        List<UEActionData> mLstData = new List<UEActionData>(); /// 动作列表
    }

}
