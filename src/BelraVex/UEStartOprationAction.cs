/*
 * Moves an attachment to another hang point on the owning model when the action starts, and again
 * whenever the hanger changes after the action has triggered.
 */
namespace BelraVex
{
    /// <summary>
    /// 动作条中的换挂点: 触发时把挂件换到新的挂点; 换挂件时已触发的再换一次
    /// </summary>
    public class UEStartOprationAction : UEActionBase
    {
        public UEStartOprationAction()
            : base(UEActionType.StartOpration)
        {
        }

        internal override bool BeginAction()
        {
            // The base result is ignored, so the action always reports success.
            base.BeginAction();
            ChangeAttacherHangPoint();
            return true;
        }

        internal override void ChangeHanger()
        {
            if (mTriggered)
            {
                ChangeAttacherHangPoint();
            }
        }

        private void ChangeAttacherHangPoint()
        {
            UEModel model = ActionBar != null ? ActionBar.Owner as UEModel : null;
            UEActionStartOprationData adata = GetData<UEActionStartOprationData>();
            // Nothing happens unless the action bar's owner is a UEModel and the action has its
            // data.
            if (model == null || adata == null)
            {
                return;
            }
            model.ChangeAttacherHangPoint(adata.AttachName, adata.AttachedNode, adata.AttachNode, ATTACH_FOLLOW_TYPE.NONE);
        }
    }
}
