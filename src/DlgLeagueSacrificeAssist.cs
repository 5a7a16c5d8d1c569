using UnityEngine;

/// <summary>
/// Helping a league member's offering from a help link: whose offering it is and what it takes;
/// helping sends the help with the offering's token (UEC2SDlv.HelpSacrifice).
/// </summary>
public class DlgLeagueSacrificeAssist : DlgPanel
{
    public UILabel DescLabel;
    public DlgButton HelpBtn;

    private long mRoleId;
    private int mToken;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(OnHelpClick);
        }
    }

    public void SetHelp(long roleId, int sacrificeId, int token)
    {
        mRoleId = roleId;
        mToken = token;
        SACRIFICE_CONFIG config = UESacrificeMan.GetSacrificeConfig(sacrificeId);
        if (DescLabel != null)
        {
            string item = config != null ? UEDataUtil.GetItemName((uint)config.info.ItemId) + " x" + config.info.ItemCount : string.Empty;
            DescLabel.text = UEGlobal.GetPlayerName(roleId, false) + " " + item;
        }
    }

    void OnHelpClick()
    {
        if (mRoleId != 0 && mRoleId != UEGlobal.GetHostPlayerID())
        {
            UEC2SDlv.HelpSacrifice(mRoleId, mToken);
        }
        Close();
    }
}
