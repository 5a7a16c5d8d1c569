/*
 * Moves an attacher on the bar's owner model to the hang points in the data, with FLOAT follow.
 * ChangeHanger applies the change at once if the trigger has fired. Otherwise it sets
 * mCanChangeHanger, and BeginAction applies the change when the trigger fires. OnDestroy clears
 * the pending request.
 */
namespace BelraVex
{
    public class UEAttachHomingAction : UEActionBase
    {
        public UEAttachHomingAction()
            : base(UEActionType.AttachHoming)
        {
        }

        internal override void ChangeHanger()
        {
            // If the trigger has not fired, the flag stays set so BeginAction can apply the move
            // later.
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

        /// <summary>
        /// Needs an entity, an owner that is a UEModel, and homing data; if any is missing, nothing
        /// happens.
        /// </summary>
        internal void ChangeAttacherHangPoint()
        {
            if (Entity == null)
            {
                return;
            }
            UEModel model = this.ActionBar.Owner as UEModel;
            UEActionAttachHomingData data = this.GetData<UEActionAttachHomingData>();
            if (model == null || data == null)
            {
                return;
            }
            model.ChangeAttacherHangPoint(data.AttachName, data.AttachedNode, data.AttachNode,ATTACH_FOLLOW_TYPE.FLOAT);
        }

        protected bool mCanChangeHanger = false;
    }
}
