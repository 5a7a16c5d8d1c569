/*
 * Moves an attached object to another hang point on the owner model when its action begins, or at
 * once if the component has already triggered when ChangeHanger is called. The mCanChangeHanger
 * flag carries a pending request from ChangeHanger to BeginAction and is cleared on destroy. Load
 * and Save stream the three names in the same order.
 */
namespace BelraVex
{
    [UEDisplayName("起始换武器")]
    [UEActionTypeName(UEActionType.StartOpration)]
    public class UEActionStartOpration : UEActionComponent
    {
        public const string Format_AttachName = "AttachName: ";

        public const string Format_AttachedNode = "AttachedNode: ";

        public const string Format_AttachNode = "AttachNode: ";

        /// <summary>
        /// Set by ChangeHanger; true means a hang-point change is pending until BeginAction applies
        /// it.
        /// </summary>
        protected bool mCanChangeHanger;

        protected string mAttachName = "RightHand";

        protected string mAttachedNode = "HH_RightHandWeapon";

        protected string mAttachNode = "CC_Weapon";

        [UEDisplayName("挂件名称")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.AttachHanger)]
        public string AttachName
        {
            get { return this.mAttachName; }
            set { this.mAttachName = value; }
        }

        [UEDisplayName("CC挂点名称")]
        public string AttachNode
        {
            get { return this.mAttachNode; }
            set { this.mAttachNode = value; }
        }

        [UEDisplayName("HH挂点名称")]
        public string AttachedNode
        {
            get { return this.mAttachedNode; }
            set { this.mAttachedNode = value; }
        }

        public UEActionStartOpration()
            : base(UEActionType.StartOpration)
        {
        }

        internal override void ChangeHanger()
        {
            mCanChangeHanger = true;
            // Once the component has triggered, the change is applied here instead of waiting for
            // BeginAction, and the pending flag is cleared.
            if (mTriggered)
            {
                ChangeAttacherHangPoint();
                mCanChangeHanger = false;
            }
        }

        internal override bool BeginAction()
        {
            // The base result is ignored, so this override always returns true; the pending flag
            // stays set after the change is applied.
            base.BeginAction();
            if (mCanChangeHanger)
            {
                this.ChangeAttacherHangPoint();
            }
            return true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            // Clearing the flag keeps a request from a previous run from being applied when the
            // action starts again.
            this.mCanChangeHanger = false;
        }

        // 换Hanger
        internal void ChangeAttacherHangPoint()
        {
            if (null == this.Entity)
            {
                return;
            }

            UEModel model = this.EntityAct.Owner as UEModel;
            if (model == null)
            {
                return;
            }

            // Passes the hanger name, the HH node and the CC node in that order, with no follow
            // type. Nothing happens when the entity or the owner model is missing.
            model.ChangeAttacherHangPoint(this.AttachName, this.AttachedNode, this.AttachNode, ATTACH_FOLLOW_TYPE.NONE);
        }

        internal override bool CloneData(UEActionComponent clone)
        {
            if (!base.CloneData(clone))
            {
                return false;
            }

            this.AttachName = (clone as UEActionStartOpration).AttachName;
            this.AttachedNode = (clone as UEActionStartOpration).AttachedNode;
            this.AttachNode = (clone as UEActionStartOpration).AttachNode;
            return true;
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

            // The three names are read in the order Save writes them: hanger, HH node, CC node.
            this.AttachName = EditSLBinary.LoadString(fs);
            this.AttachedNode = EditSLBinary.LoadString(fs);
            this.AttachNode = EditSLBinary.LoadString(fs);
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

            EditSLBinary.SaveString(fs, this.AttachName);
            EditSLBinary.SaveString(fs, this.AttachedNode);
            EditSLBinary.SaveString(fs, this.AttachNode);
            return true;
        }
    }
}
