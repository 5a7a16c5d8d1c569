/*
 * UEActionAttachHomingData is an action record that moves a named attachment back to the hand. It
 * carries the attachment name and two mount point names, with defaults for a right-hand weapon.
 * Load and Save handle the three strings after the base trigger time in the order AttachName,
 * AttachedNode, AttachNode, which differs from the order the fields are declared in.
 */
using UnityEngine;


namespace BelraVex
{
    /// <summary>
    /// 表示武器回归手部的数据
    /// </summary>
    [UEDisplayName("武器回归手部")]
    [UEActionDataTypeName(UEActionDataType.AttachHoming)]
    public class UEActionAttachHomingData : UEActionData
    {
        protected bool mCanChangeHanger = false;
        /// <summary>
        /// These defaults apply only to new records, because Load overwrites all three strings.
        /// </summary>
        protected string mAttachName = "RightHand";  //挂件名称
        protected string mAttachedNode = "HH_RightHandWeapon";   //HH挂点名称
        protected string mAttachNode = "CC_Weapon";   //CC挂点名称

        public UEActionAttachHomingData()
            : base(UEActionType.AttachHoming)
        {

        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.AttachHanger)]
        [UEDisplayName("挂件名称")]
        public string AttachName { get { return mAttachName; } set { mAttachName = value; } }

        [UEDisplayName("CC挂点名称")]
        public string AttachNode { get { return mAttachNode; } set { mAttachNode = value; } }

        [UEDisplayName("HH挂点名称")]
        public string AttachedNode { get { return mAttachedNode; } set { mAttachedNode = value; } }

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

            // The read order must mirror Save: AttachName, then AttachedNode, then AttachNode.
            AttachName = EditSLBinary.LoadString(fs);
            AttachedNode = EditSLBinary.LoadString(fs);
            AttachNode = EditSLBinary.LoadString(fs);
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


            // Written in the same order that Load reads them.
            EditSLBinary.SaveString(fs, AttachName);
            EditSLBinary.SaveString(fs, AttachedNode);
            EditSLBinary.SaveString(fs, AttachNode);
            return true;
        }

        internal override bool CloneData(UEActionData clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }
            // The argument must be a UEActionAttachHomingData, or the as cast yields null and the
            // access throws.
            AttachName = (clone as UEActionAttachHomingData).AttachName;
            AttachedNode = (clone as UEActionAttachHomingData).AttachedNode;
            AttachNode = (clone as UEActionAttachHomingData).AttachNode;
            return true;
        }
    }
}
