/*
 * Shows or hides the model of the actor entity when the action triggers, according to the data's
 * Hide flag. When the data asks for Recover, OnDestroy applies the opposite visibility.
 */
namespace BelraVex
{
    public class UEAttachHideAction : UEActionBase
    {
        public UEAttachHideAction()
            : base(UEActionType.AttachVisible)
        {
        }

        internal override bool BeginAction()
        {
            // The CanPlay result is ignored; only a missing model or missing data stops the
            // change.
            base.BeginAction();
            UEModel model = GetModel();
            UEActionAttachHideData adata = GetData<UEActionAttachHideData>();
            if (model == null || adata == null)
            {
                return false;
            }
            // Hide true makes the model invisible. The action is then disabled because it acts
            // only once.
            model.SetVisibleWithEntity(!adata.Hide);
            this.Enable = false;
            return true;
        }
        internal override void OnDestroy()
        {
            // The model and data are fetched before base.OnDestroy clears the bar and data they
            // depend on.
            UEModel model = GetModel();
            UEActionAttachHideData adata = GetData<UEActionAttachHideData>();
            base.OnDestroy();
            if (model == null || adata == null)
            {
                return;
            }
            if(adata.Recover)
            {
                // Applies Hide directly as the visibility, which reverses BeginAction: with Hide
                // true, the model was hidden and now becomes visible again.
                model.SetVisibleWithEntity(adata.Hide);
            }
        }
        protected UEModel GetModel()
        {
            UEActorEntity actor = Entity as UEActorEntity;
            if (actor == null)
            {
                return null;
            }
            return actor.Model;
        }
    }
}
