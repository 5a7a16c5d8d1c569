/*
 * Fills one row of the end-of-battle list: rank sprites and label, head icon from profession and
 * gender, server name found from the roleId, and the player's kills, score, exp and item count. It
 * also marks the host's own row.
 */
using UnityEngine;

public class DlgBattleResultCell : MonoBehaviour
{
    public UISprite RankSp1;
    public UISprite RankSp2;
    public UILabel RankLabel;
    public UISprite Icon;
    public UILabel ServerNameLabel;
    public UILabel PlayerNameLabel;
    public UILabel KillNumLabel;
    public UILabel PointNumLabel;
    public UILabel ExpLabel;
    public UILabel ReputationLabel;

    public GameObject SelfFlag;

    public void Init(UEGSS2CBattleResult.battle_info info, int index)
    {
        if (RankSp1 != null)
        {
            UEUITools.SetSpriteName(RankSp1, UEPlayerUtil.GetRankSprite(index + 1), UEUITools.SpriteSetType.None);
        }
        if (RankSp2 != null)
        {
            UEUITools.SetSpriteName(RankSp2, UEPlayerUtil.GetRankSprite(index + 1), UEUITools.SpriteSetType.None);
        }
        if (RankLabel != null)
        {
            RankLabel.text = (index + 1).ToString();
        }
        if (Icon != null)
        {
            UEUITools.SetSpriteName(Icon, UEPlayerUtil.GetHeadIcon((uint)info.prof, (uint)info.gender), UEUITools.SpriteSetType.None);
        }
        if (ServerNameLabel != null)
        {
            UEServerMan manMan = UEGlobal.GetServerListMan();
            UEServerInfo serverInfo = null;
            if (manMan != null)
            {
                // The server id is the low 16 bits of roleId; for example, 0x00030005 gives 5.
                int servierId = (int)(info.roleId & 0xffff);
                serverInfo = manMan.GetServerInfoByOriginalClusterID(servierId, false);
            }
            // When no server matches, the label keeps whatever text it already had.
            if (serverInfo != null)
            {
                ServerNameLabel.text = serverInfo.ServerName;
            }
        }
        if (PlayerNameLabel != null)
        {
            PlayerNameLabel.text = info.name;
        }
        if (KillNumLabel != null)
        {
            KillNumLabel.text = info.kill_player_num.ToString();
        }
        if (PointNumLabel != null)
        {
            PointNumLabel.text = info.score.ToString();
        }
        if (ExpLabel != null)
        {
            ExpLabel.text = info.exp.ToString();
        }
        if (ReputationLabel != null)
        {
            // The reputation label shows the entry's item_num.
            ReputationLabel.text = info.item_num.ToString();
        }

        if (SelfFlag != null)
        {
            SelfFlag.SetActive(info.roleId == UEGlobal.GetHostPlayerID());
        }
    }
}
