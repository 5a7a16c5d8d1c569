/*
 * Fills one camp-ranking row with rank, head icon, name decoded as UNICODE, score, and camp name
 * and color.
 */
using UnityEngine;
using GNET.Rpcdata;

public class DlgCampInfoCell : DlgGridCell
{
    public UILabel RankLabel;
    public UISprite Icon;
    public UILabel NameLabel;
    public UILabel CampLabel;
    public UILabel ScoreLabel;

    public void SetInfo(CampRoleRank info)
    {
        if (RankLabel != null)
        {
            RankLabel.text = info.rank.ToString();
        }
        if (Icon != null)
        {
            UEUITools.SetSpriteName(Icon, UEPlayerUtil.GetHeadIcon(info.prof, info.gender), UEUITools.SpriteSetType.None);
        }
        if (NameLabel != null)
        {
            NameLabel.text = info.name.getString("UNICODE");
        }
        if (ScoreLabel != null)
        {
            ScoreLabel.text = info.score.ToString();
        }
        UECampBattleMan campMan = UEGlobal.GetCampBattleMan ();
        // The camp label is updated only when the camp manager exists, although the name and color
        // lookups are static.
        if (campMan != null && CampLabel != null)
        {
            CampLabel.text = UECampBattleMan.GetCampName((UECampBattleMan.CAMP_ENUM)info.camp_id);
            // Camp id 0 still gets a name but keeps the label's current color.
            if (info.camp_id != 0)
            {
                CampLabel.color = UECampBattleMan.GetCampColor((UECampBattleMan.CAMP_ENUM)info.camp_id);
            }
        }
    }
}
