using UnityEngine;

/// <summary>
/// EXP the host missed while away, as UEGSS2CCompensateExpInfo offers it: three ways to take it
/// back (free, x2, x3), each with its exp and its reputation and cash costs. Taking it
/// (UEC2SCmd.GainCompensateExp) spends the offer until the server sends a new one.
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
        mExp1 = cmd.exp1;
        mExp2 = cmd.exp2;
        mExp3 = cmd.exp3;
        mCashCost1 = cmd.cash_cost1;
        mCashCost2 = cmd.cash_cost2;
        mCashCost3 = cmd.cash_cost3;
        mRepuCost1 = cmd.repu_cost1;
        mRepuCost2 = cmd.repu_cost2;
        mRepuCost3 = cmd.repu_cost3;
        mHasOffer = true;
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
