/*
 * A dropped-item matter whose model and effects depend on item quality. InitDataConfig fills the
 * paths from the drop model and per-quality tables, unless a model path is already set. Once the
 * model loads, the born and show effects are attached to it.
 */
using UnityEngine;
using BelraVex;

public class UEMatterItem : UEMatter
{
    public UEMatterItem(UEMatterMan man) : base(man)
    { }

    public override bool InitDataConfig(uint tid, long mid)
    {
        if (!base.InitDataConfig(tid, mid))
        {
            return false;
        }

        // Fails when the data manager or the special config is missing.
        DataMan dm = UEGlobal.GetDataMan();
        SPECIAL_ID_CONFIG specialconfig = UEDataUtil.GetSpecialIDConfig();
        if (dm == null || specialconfig == null)
        {
            return false;
        }

        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            mMatterModelPath = UEDataUtil.GetDropModel(tid);
            int quali = UEDataUtil.GetItemQuality(tid);
            // Clamping keeps the quality within 0 to 5 as an index into the per-quality tables.
            // For example, quality 7 uses index 5.
            UEMathUtil.Clamp(ref quali, 0, 5);

            mBornEffectPath = dm.GetPathByID(specialconfig.quality_matter_born_effect[quali]);
            mShowEffectPath = dm.GetPathByID(specialconfig.quality_matter_show_effect[quali]);
            mPickFlyEffectPath = dm.GetPathByID(specialconfig.quality_pick_fly_effect[quali]);
            PickHitEffectPath = dm.GetPathByID(specialconfig.quality_pick_hit_effect[quali]);
        }

        return true;
    }

    protected override void OnMatterModelLoaded(UEEntityMessageParam param)
    {
        base.OnMatterModelLoaded(param);

        // Checked again here because the base returns early on a partial load but cannot stop this
        // override.
        if (!param.IsAllLoaded || mMatterEntity == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(mBornEffectPath))
        {
            EffectParam peparam = new EffectParam();
            peparam.Name = mBornEffectPath;
            peparam.CanRelease = true;
            peparam.StayType = ASSET_STAY_TYPE.SCENE_LIEF;

            UEGlobal.AddEntityEffect(mMatterEntity, peparam);
        }

        if (!string.IsNullOrEmpty(mShowEffectPath))
        {
            EffectParam peparam = new EffectParam();
            peparam.Name = mShowEffectPath;
            peparam.CanRelease = true;
            peparam.StayType = ASSET_STAY_TYPE.SCENE_LIEF;

            UEGlobal.AddEntityEffect(mMatterEntity, peparam);
        }
    }

}
