/*
 * Checks the league table's level and money requirements and requires a non-empty name that passes
 * the bad-word check. It then packs the name and the filtered announcement into the create
 * operation's content and sends it. The panel closes after sending, whatever the server replies.
 */
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Founding a league: its name and announcement; the host must reach the level and hold the money
/// the league table asks. The request is a league operation (UEGSC2SLeagueOP, LEAGUE_OP_CREATE)
/// carrying the two strings, each as a length and UTF-16 bytes.
/// </summary>
public class DlgLeagueCreate : DlgPanel
{
    public const uint LEAGUE_OP_CREATE = 1;

    public UIInput NameInput;
    public UIInput AnnounceInput;
    public UILabel CostLabel;
    public DlgButton CreateBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (CreateBtn != null)
        {
            CreateBtn.SetOnClickCallback(OnCreateClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        LEAGUE_CONFIG config = UEDataUtil.GetLeagueConfig();
        if (CostLabel != null && config != null)
        {
            CostLabel.text = config.create_require_money.ToString();
        }
    }

    void OnCreateClick()
    {
        LEAGUE_CONFIG config = UEDataUtil.GetLeagueConfig();
        // Without a league config, both requirement checks are skipped.
        if (config != null && UEGlobal.GetHostPlayerLevel() < config.create_require_player_level)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_CREATE_LEVEL"), config.create_require_player_level), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (config != null && (UEGlobal.GetHostTreasure() == null || !UEGlobal.GetHostTreasure().CheckMoney(config.create_require_money, true)))
        {
            return;
        }
        // The name is trimmed, so a name of only spaces counts as empty.
        string name = NameInput != null ? NameInput.value.Trim() : string.Empty;
        if (name.Length == 0 || !UEGlobal.CheckNameBadWords(name))
        {
            return;
        }
        // The announcement is filtered rather than rejected, unlike the name.
        string announce = AnnounceInput != null ? UEGlobal.FilterBadWords(AnnounceInput.value) : string.Empty;
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        WriteString(bw, name);
        WriteString(bw, announce);
        bw.Flush();
        UEGSC2SLeagueOP cmd = new UEGSC2SLeagueOP();
        cmd.leagueCmdID = LEAGUE_OP_CREATE;
        cmd.content = ms.ToArray();
        // len repeats the content's byte count.
        cmd.len = (uint)cmd.content.Length;
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
        Close();
    }

    static void WriteString(BinaryWriter bw, string str)
    {
        // Encoding.Unicode is UTF-16 little-endian, two bytes per BMP character, and the length
        // written first is that byte count as a 4-byte little-endian int. For "ab" this gives 04
        // 00 00 00 61 00 62 00, eight bytes in all.
        byte[] bytes = Encoding.Unicode.GetBytes(str != null ? str : string.Empty);
        bw.Write(bytes.Length);
        bw.Write(bytes);
    }
}
