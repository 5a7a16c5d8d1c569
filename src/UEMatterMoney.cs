/*
 * A dropped-money matter. If no model path is set, its model and pick effects come from the
 * special config.
 */
using UnityEngine;
using BelraVex;

public class UEMatterMoney : UEMatter
{
    public UEMatterMoney(UEMatterMan man) : base(man)
    { }

    public override bool InitDataConfig(uint tid, long mid)
    {
        if (!base.InitDataConfig(tid, mid))
        {
            return false;
        }

        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            SPECIAL_ID_CONFIG spec = UEDataUtil.GetSpecialIDConfig();
            // Without the special config the path stays empty, and InitModel then falls back to
            // the error model.
            if (spec != null)
            {
                mMatterModelPath = UEGlobal.GetDataMan().GetPathByID(spec.drop_money_model);
                mPickFlyEffectPath = UEGlobal.GetDataMan().GetPathByID(spec.money_pick_fly_effect);
                PickHitEffectPath = UEGlobal.GetDataMan().GetPathByID(spec.money_fly_reach_effect);
            }
        }

        return true;
    }

    /// <summary>
    /// Adds nothing to the base load handling.
    /// </summary>
    protected override void OnMatterModelLoaded(UEEntityMessageParam param)
    {
        base.OnMatterModelLoaded(param);
    }
}
