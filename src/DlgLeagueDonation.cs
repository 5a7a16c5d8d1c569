/*
 * Shows each tier's cost for the host's VIP level and sends the chosen tier, 0 to 2, as the
 * one-byte content of a donate operation, closing right after. The three buttons map to tiers by
 * their position in the array.
 */
using UnityEngine;

/// <summary>
/// Donating to the league once a day: three tiers, each with the cost the host's VIP level allows
/// (the VIP table's donation_1..3). The request is a league operation (UEGSC2SLeagueOP,
/// LEAGUE_OP_DONATE) carrying the tier.
/// </summary>
public class DlgLeagueDonation : DlgPanel
{
    public const uint LEAGUE_OP_DONATE = 2;

    public UILabel[] CostLabels;
    public DlgButton[] DonateBtns;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (DonateBtns != null)
        {
            // Buttons past the third are left without a callback.
            if (DonateBtns.Length > 0 && DonateBtns[0] != null) DonateBtns[0].SetOnClickCallback(OnDonate1);
            if (DonateBtns.Length > 1 && DonateBtns[1] != null) DonateBtns[1].SetOnClickCallback(OnDonate2);
            if (DonateBtns.Length > 2 && DonateBtns[2] != null) DonateBtns[2].SetOnClickCallback(OnDonate3);
        }
    }

    int GetCost(int tier)
    {
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        int vip = UEGlobal.GetHostVipLevel();
        // A VIP level outside the table, or one without a row, gives a cost of 0.
        if (config == null || vip < 0 || vip >= config.level_conf.Length || config.level_conf[vip] == null)
        {
            return 0;
        }
        VIP_CONFIG.VipData data = config.level_conf[vip];
        // Any tier other than 0 or 1 reads donation_3, so a fourth cost label would repeat the
        // third tier's cost.
        return tier == 0 ? data.donation_1 : (tier == 1 ? data.donation_2 : data.donation_3);
    }

    public override void OnShow()
    {
        base.OnShow();
        for (int i = 0; CostLabels != null && i < CostLabels.Length; i++)
        {
            if (CostLabels[i] != null)
            {
                CostLabels[i].text = GetCost(i).ToString();
            }
        }
    }

    void Donate(int tier)
    {
        UEGSC2SLeagueOP cmd = new UEGSC2SLeagueOP();
        cmd.leagueCmdID = LEAGUE_OP_DONATE;
        // The tier goes out as a single byte, and no cost check is made here.
        cmd.content = new byte[] { (byte)tier };
        cmd.len = 1;
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
        Close();
    }

    void OnDonate1()
    {
        Donate(0);
    }

    void OnDonate2()
    {
        Donate(1);
    }

    void OnDonate3()
    {
        Donate(2);
    }
}
