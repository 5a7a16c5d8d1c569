/*
 * UEActionAnimationData is an action record that names an animation to play and its playback time,
 * with properties for the editor and binary load, save and copy. Load and Save handle the base
 * trigger time first, then the animation name, then the time, so both must keep that order.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 数据表示动画播放
    /// 动画有交叉融合的时间概念
    /// </summary>
    [UEDisplayName("角色动作")]
    [UEActionDataTypeName(UEActionDataType.AnimationQueue)]
    public class UEActionAnimationData : UEActionData
    {
        /// <summary>
        /// Playback time of the animation, read from and written to the record.
        /// </summary>
        protected float mAnimTime;            //当前动画播放时间
        protected bool mDynTime;             // 动画时间是否与动作条动态绑定
        protected bool mIsLoop;

        protected string mAnim1 = string.Empty; //动画名称

        public UEActionAnimationData()
            : base(UEActionType.AnimationQueue)
        {

        }

        [UEEditorField(UEEditorFieldTypes.ActionAnimation)]
        [UEDisplayName("动作名")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string Animation { get { return mAnim1; } set { mAnim1 = value; } }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("动作资源是否循环")]
        public string IsLoop { get { return mIsLoop.ToString(); } set { mIsLoop = Boolean.Parse(value); } }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("动作时间")]
        public float AnimTime { get { return mAnimTime; } set { mAnimTime = value; } }

        [UEDisplayName("是否同步动作条时间")]
        public bool DynTime { get { return mDynTime; } set { mDynTime = value; } }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            Animation = EditSLBinary.LoadString(fs);
            // Files of version EE_VERSION_2 store the time as an integer that
            // UEMathUtil.ConvertToFloat turns into a float. Every other version stores a float
            // directly, and that float form is also what Save writes.
            if (version == (uint)UEMagicNumber.EE_VERSION_2)
            {
                AnimTime = UEMathUtil.ConvertToFloat(fs.Reader.ReadInt32());
            }
            else
            {
                AnimTime = fs.Reader.ReadSingle();
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            EditSLBinary.SaveString(fs, Animation);
            fs.Writer.Write(AnimTime);

            return true;
        }

        internal override bool CloneData(UEActionData clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }

            // Values are copied from the argument into this instance. The argument must be a
            // UEActionAnimationData, because any other type makes the as cast yield null and the
            // access throw.
            Animation = (clone as UEActionAnimationData).Animation;
            AnimTime = (clone as UEActionAnimationData).AnimTime;

            return true;
        }
    }
}
