using UnityEngine;

/// <summary>
/// EXP the host missed while away (UEGSS2CCompensateExpInfo: the exp and days missed of each
/// kind), offered three ways (free, x2, x3): each takes the missed exp times its ratio and costs
/// its reputation (effort) and cash per day missed (the special table's compensate_exp_info).
/// Taking it (UEC2SCmd.GainCompensateExp) spends the offer until the server sends a new one.
/// </summary>
public class UEExpCompensationMan
{
    long mExp1 = 0;
    long mExp2 = 0;
    long mExp3 = 0;
    int mCashCost1 = 0;
    int mCashCost2 = 0;
    int mCashCost3 = 0;
    int mRepuCost1 = 0;
    int mRepuCost2 = 0;
    int mRepuCost3 = 0;
    bool mHasOffer = false;
    bool mDirty = false;

    public long exp1 { get { return mExp1; } }
    public long exp2 { get { return mExp2; } }
    public long exp3 { get { return mExp3; } }
    public int cashCost1 { get { return mCashCost1; } }
    public int cashCost2 { get { return mCashCost2; } }
    public int cashCost3 { get { return mCashCost3; } }
    public int repuCost1 { get { return mRepuCost1; } }
    public int repuCost2 { get { return mRepuCost2; } }
    public int repuCost3 { get { return mRepuCost3; } }

    // The HUD shows its compensation button while an offer stands.
    public bool CanShowSmalExpBtn
    {
        get { return mHasOffer && mExp1 > 0; }
    }

    public bool Init()
    {
        mHasOffer = false;
        mDirty = false;
        return true;
    }

    public void ExpCompensationComming(UEGSS2CCompensateExpInfo cmd)
    {
        long exp = 0;
        int days = 0;
        for (int i = 0; cmd.infos != null && i < cmd.infos.Length; i++)
        {
            exp += cmd.infos[i].exp;
            days = Mathf.Max(days, cmd.infos[i].days);
        }
        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if (config == null)
        {
            return;
        }
        SPECIAL_ID_CONFIG.ExpCompensate[] tiers = config.compensate_exp_info;
        mExp1 = (long)(exp * tiers[0].compensate_exp_ratio);
        mExp2 = (long)(exp * tiers[1].compensate_exp_ratio);
        mExp3 = (long)(exp * tiers[2].compensate_exp_ratio);
        mRepuCost1 = tiers[0].effort_value * days;
        mRepuCost2 = tiers[1].effort_value * days;
        mRepuCost3 = tiers[2].effort_value * days;
        mCashCost1 = tiers[0].compensate_exp_item_num * days;
        mCashCost2 = tiers[1].compensate_exp_item_num * days;
        mCashCost3 = tiers[2].compensate_exp_item_num * days;
        mHasOffer = exp > 0;
        mDirty = true;
    }

    // The compensation exp arrived: the offer is spent.
    public void GetCompensation()
    {
        mHasOffer = false;
        mExp1 = mExp2 = mExp3 = 0;
        mDirty = true;
    }

    // Redraws the HUD button and an open compensation dialog after a change.
    public void Tick(float delTime)
    {
        if (!mDirty)
        {
            return;
        }
        mDirty = false;
        DlgExpCompensation dlg = UEGlobal.GetUIMan().GetDialog<DlgExpCompensation>();
        if (dlg != null && dlg.IsShow())
        {
            if (mHasOffer)
            {
                dlg.UpdateView();
            }
            else
            {
                dlg.Close();
            }
        }
        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (main != null && main.ExpCompensationBtn != null)
        {
            main.ExpCompensationBtn.Show(CanShowSmalExpBtn && !UEGlobal.IsServerCentral());
        }
    }
}
