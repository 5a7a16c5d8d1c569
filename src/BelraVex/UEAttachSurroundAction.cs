/*
 * Moves an attacher on the bar's owner model to circle the "CC_Stand" point with SURROUND follow.
 * The attacher name and node come from the data. The change is applied at once when ChangeHanger
 * is called after the trigger; otherwise it waits for BeginAction through mCanChangeHanger.
 * OnDestroy clears that pending flag.
 */
namespace BelraVex
{
    public class UEAttachSurroundAction : UEActionBase
    {
        public UEAttachSurroundAction()
            : base(UEActionType.AttachSurround)
        {
        }

        internal override void ChangeHanger()
        {
            // If the trigger has not fired yet, the flag stays set so the move happens in
            // BeginAction.
            mCanChangeHanger = true;
            if (mTriggered)
            {
                ChangeAttacherHangPoint();
                mCanChangeHanger = false;
            }
        }
        internal override bool BeginAction()
        {
            base.BeginAction();
            if (mCanChangeHanger)
            {
                ChangeAttacherHangPoint();
            }
            return true;
        }
        internal override void OnDestroy()
        {
            base.OnDestroy();
            mCanChangeHanger = false;
        }

        internal void ChangeAttacherHangPoint()
        {
            if (Entity == null)
            {
                return;
            }
            UEModel model = this.ActionBar.Owner as UEModel;
            UEActionAttachSurroundData data = this.GetData<UEActionAttachSurroundData>();
            if (model == null || data == null)
            {
                return;
            }
            // Unlike the homing action, the attached node is always "CC_Stand" and not a value
            // taken from the data.
            model.ChangeAttacherHangPoint(data.AttachName, "CC_Stand", data.AttachNode, ATTACH_FOLLOW_TYPE.SURROUND);
        }

        protected bool mCanChangeHanger = false;
    }
}
