/*
 * UEActionAttachHideData is an action record that hides or shows an attachment and says whether it
 * is restored when the action ends; both flags default to true. Its binary layout is the base
 * trigger time followed by Hide and then Recover, which Load reads and Save writes in the same
 * order.
 */
using UnityEngine;


namespace BelraVex
{
    /// <summary>
    /// 表示隐藏挂件数据
    /// </summary>
    [UEDisplayName("挂件隐藏")]
    [UEActionDataTypeName(UEActionDataType.AttachVisible)]
    public class UEActionAttachHideData : UEActionData
    {
        protected bool mRecover = true;               //是否结束时候重置挂件效果
        protected bool mHide = true;            //是否隐藏挂件，真则为隐藏，假则为显示

        public UEActionAttachHideData()
            : base(UEActionType.AttachVisible)
        {

        }

        [UEDisplayName("是否隐藏挂件")]
        public bool Hide { get { return mHide; } set { mHide = value; } }

        [UEDisplayName("是否结束时恢复隐藏的挂件")]
        public bool Recover { get { return mRecover; } set { mRecover = value; } }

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

            // The order Hide then Recover must match Save exactly.
            mHide = fs.Reader.ReadBoolean();
            mRecover = fs.Reader.ReadBoolean();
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

            fs.Writer.Write(mHide);
            fs.Writer.Write(mRecover);
            return true;
        }

        internal override bool CloneData(UEActionData clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }
            // Both flags are copied from the argument, which must be of this type or the as cast
            // yields null.
            mHide = (clone as UEActionAttachHideData).mHide;
            mRecover = (clone as UEActionAttachHideData).mRecover;
            return true;
        }
    }
}
