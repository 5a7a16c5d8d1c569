using UnityEngine;

/// <summary>
/// Choosing the wedding for an engaged couple: the two wedding kinds of the marriage table with
/// their costs; the chosen kind is sent (UEGSC2SSelectWedding).
/// </summary>
public class DlgMarriageInfoEngagedWeddingOpen : DlgPanel
{
    public DlgCheckBox[] WeddingChecks = new DlgCheckBox[2];
    public UILabel[] CostLabels = new UILabel[2];
    public DlgButton SureBtn;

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
                WeddingChecks[i].SetOnClickCallback(OnCheck(i));
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        for (int i = 0; config != null && CostLabels != null && i < CostLabels.Length && i < config.weddings.Length; i++)
        {
            if (CostLabels[i] != null && config.weddings[i] != null)
            {
                CostLabels[i].text = config.weddings[i].cost_num.ToString();
            }
        }
        Select(mIndex);
    }

    DlgButton.ButtonDelegate OnCheck(int index)
    {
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
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        if (config == null || mIndex < 0 || mIndex >= config.weddings.Length || config.weddings[mIndex] == null)
        {
            return;
        }
        UEGSC2SSelectWedding cmd = new UEGSC2SSelectWedding();
        cmd.flag = 0;
        cmd.type = config.weddings[mIndex].cost_type;
        cmd.index = mIndex;
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
        Close();
    }
}
