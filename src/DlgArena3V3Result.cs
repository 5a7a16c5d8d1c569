using System.Text;
using UnityEngine;

/// <summary>
/// The end of a 3v3 arena fight: won or lost (the host's side against the winner), and each
/// fighter's kills and damage.
/// </summary>
public class DlgArena3V3Result : DlgPanel
{
    public GameObject WinRoot;
    public GameObject LoseRoot;
    public UILabel MemberLabel;

    public void Init(UEGSS2CArenaResult result)
    {
        if (result == null)
        {
            return;
        }
        int hostFaction = -1;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; result.info != null && i < result.info.Length; i++)
        {
            if (result.info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                hostFaction = result.info[i].battle_faction;
            }
            sb.Append(result.info[i].name).Append(' ').Append(result.info[i].kill_num).Append(' ').Append(result.info[i].damage).Append('\n');
        }
        bool win = hostFaction >= 0 && hostFaction == result.win_faction;
        if (WinRoot != null)
        {
            WinRoot.SetActive(win);
        }
        if (LoseRoot != null)
        {
            LoseRoot.SetActive(!win);
        }
        if (MemberLabel != null)
        {
            MemberLabel.text = sb.ToString();
        }
    }
}
