/*
 * An action-bar action that, on starting, shakes the main camera with its data's period, side and
 * decay when the bar's parameters allow shaking, then disables itself.
 */
namespace BelraVex
{
    /// <summary>
    /// 动作条中的震屏: 参数要求震屏时让主相机震动
    /// </summary>
    public class UECameraShakeAction : UEActionBase
    {
        public UECameraShakeAction()
            : base(UEActionType.CameraShake)
        {
        }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }
            UEActionCameraShakeData adata = GetData<UEActionCameraShakeData>();
            if (adata != null && ActionBar.Param.shakecamera && BelraVexRoot.UECamera != null)
            {
                BelraVexRoot.UECamera.Shake(adata.Period, adata.OneSide, adata.WeakValue);
            }
            // Disabled whether or not the shake ran, so the action does nothing more after its
            // start.
            Enable = false;
            return true;
        }
    }
}
