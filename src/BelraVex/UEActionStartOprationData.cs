/*
 * Holds the hanger attachment settings for the start-of-action weapon swap: the hanger name, the
 * CC node name and the HH node name. Load and Save handle them in the order AttachName,
 * AttachedNode, AttachNode, which differs from the order the properties are declared in. CloneData
 * copies all three.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 动作发起者操作
    /// </summary>
    [UEDisplayName("起始换武器")]
    [UEActionDataTypeName(UEActionDataType.StartOpration)]
    public class UEActionStartOprationData : UEActionData
    {
        public UEActionStartOprationData()
            : base(UEActionType.StartOpration)
        {
        }

        [UEDisplayName("挂件名称")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.AttachHanger)]
        public string AttachName
        {
            get { return mAttachName; }
            set { mAttachName = value; }
        }

        [UEDisplayName("CC挂点名称")]
        public string AttachNode
        {
            get { return mAttachNode; }
            set { mAttachNode = value; }
        }

        [UEDisplayName("HH挂点名称")]
        public string AttachedNode
        {
            get { return mAttachedNode; }
            set { mAttachedNode = value; }
        }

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
            // AttachedNode comes before AttachNode here and in Save; both sides must keep this
            // order.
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
            AttachName = (clone as UEActionStartOprationData).AttachName;
            AttachedNode = (clone as UEActionStartOprationData).AttachedNode;
            AttachNode = (clone as UEActionStartOprationData).AttachNode;
            return true;
        }
        protected bool mCanChangeHanger = false;

        /// <summary>
        /// These defaults stay in place until Load, CloneData or the editor sets new names.
        /// </summary>
        protected string mAttachName = "RightHand";
        protected string mAttachedNode = "HH_RightHandWeapon";
        protected string mAttachNode = "CC_Weapon";
    }
}
