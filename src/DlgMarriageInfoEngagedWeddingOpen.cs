/*
 * Lets an engaged couple choose between the wedding kinds in the marriage table and confirm. The
 * check boxes act as one radio group: each box's callback calls Select with its own index, and
 * Select checks only that box. OnShow fills the costs and the localised names, then preselects the
 * couple's recorded wedding_index, or mIndex when none is recorded. Confirming sends the chosen
 * index and its cost type while the couple has no wedding; once one is recorded, confirming opens
 * DlgMarryEngaged in marriage mode for the spouse.
 */
using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// Opening the wedding for an engaged couple: the two wedding kinds of the marriage table with
/// their costs; until the couple has one, the chosen kind is sent (UEGSC2SSelectWedding), after
/// it the confirm offers the partner the marriage (DlgMarryEngaged).
/// </summary>
public class DlgMarriageInfoEngagedWeddingOpen : DlgPanel
{
    public DlgCheckBox[] WeddingChecks;
    public UILabel[] NameLabels;
    public UILabel[] CostLabels;
    public DlgButton SureBtn;

    /// <summary>
    /// The chosen wedding kind, used as an index into config.weddings and into the check boxes.
    /// </summary>
    private int mIndex = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (SureBtn != null)
        {
            SureBtn.SetOnClickCallback(OnSureClick);
        }
        for (int i = 0; WeddingChecks != null && i < WeddingChecks.Length; i++)
        {
            if (WeddingChecks[i] != null)
            {
                // Boxes don't toggle themselves on click; Select sets all of them, so exactly one
                // stays checked.
                WeddingChecks[i].isClickSetCheck = false;
                WeddingChecks[i].SetOnClickCallback(OnCheck(i));
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        // Stops at the shorter of the label array and the weddings array, so spare labels keep
        // their old text.
        for (int i = 0; config != null && CostLabels != null && i < CostLabels.Length && i < config.weddings.Length; i++)
        {
            if (CostLabels[i] != null && config.weddings[i] != null)
            {
                CostLabels[i].text = config.weddings[i].cost_num.ToString();
            }
        }
        for (int i = 0; NameLabels != null && i < NameLabels.Length; i++)
        {
            if (NameLabels[i] != null)
            {
                // Names come from string keys built from the slot index, starting at
                // "MARRY_WEDDING_TYPE_0".
                NameLabels[i].text = UEGlobal.GetString("MARRY_WEDDING_TYPE_" + i);
            }
        }
        CoupleMember couple = HostCouple();
        // A recorded wedding choice overrides the last local selection.
        Select(couple != null && couple.wedding_index >= 0 ? couple.wedding_index : mIndex);
    }

    // the couple record, whose wedding_index is below 0 until a wedding is chosen
    static CoupleMember HostCouple()
    {
        UEHostMarry marry = UEGlobal.GetHostMerry();
        return marry != null ? marry.CoupleInfo : null;
    }

    DlgButton.ButtonDelegate OnCheck(int index)
    {
        // The lambda captures its own index parameter, so each box selects its own slot.
        return delegate { Select(index); };
    }

    void Select(int index)
    {
        mIndex = index;
        for (int i = 0; WeddingChecks != null && i < WeddingChecks.Length; i++)
        {
            if (WeddingChecks[i] != null)
            {
                WeddingChecks[i].SetChecked(i == index, false);
            }
        }
    }

    void OnSureClick()
    {
        CoupleMember couple = HostCouple();
        // With a wedding already chosen, confirming moves on to the marriage proposal instead of
        // sending another choice.
        if (couple != null && couple.wedding_index >= 0)
        {
            DlgMarryEngaged dlg = UEGlobal.GetUIMan().OpenDialog<DlgMarryEngaged>(false);
            if (dlg != null)
            {
                // false selects marriage mode in SetInfo, so the cost shown is the marriage item
                // rather than the engagement item.
                dlg.SetInfo(false, UEGlobal.GetHostPlayer().SpouseId);
            }
            return;
        }
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        // An out-of-range or empty wedding slot sends nothing.
        if (config == null || mIndex < 0 || mIndex >= config.weddings.Length || config.weddings[mIndex] == null)
        {
            return;
        }
        UEGSC2SSelectWedding cmd = new UEGSC2SSelectWedding();
        // The server is sent the chosen index together with that wedding's cost_type.
        cmd.flag = 0;
        cmd.type = config.weddings[mIndex].cost_type;
        cmd.index = mIndex;
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
    }
}
