/*
 * Fills one row of the battle ranking from a battle_info entry, turning the zero-based list index
 * into a one-based rank for both sprites and the label, and marking the host's own row.
 */
using UnityEngine;

public class DlgBattleRankCell : DlgGridCell
{
    public UISprite RankSp1;
    public UISprite RankSp2;
    public UILabel RankLabel;
    public UISprite Icon;
    public UILabel NameLabel;
    public UILabel KillLabel;
    public UILabel ScoreLabel;

    public GameObject SelfFlag;

    public void SetInfo(UEGSS2CBattleResult.battle_info info, int rank)
    {
        if (RankSp1 != null)
        {
            // GetRankSprite takes the one-based rank, so index 0 asks for rank 1.
            UEUITools.SetSpriteName(RankSp1, UEPlayerUtil.GetRankSprite(rank + 1), UEUITools.SpriteSetType.None);
        }
        if (RankSp2 != null)
        {
            UEUITools.SetSpriteName(RankSp2, UEPlayerUtil.GetRankSprite(rank + 1), UEUITools.SpriteSetType.None);
        }
        if (RankLabel != null)
        {
            RankLabel.text = (rank + 1).ToString();
        }
        if (Icon != null)
        {
            UEUITools.SetSpriteName(Icon, UEPlayerUtil.GetHeadIcon((uint)info.prof, (uint)info.gender), UEUITools.SpriteSetType.None);
        }
        if (NameLabel != null)
        {
            NameLabel.text = info.name;
        }
        if (KillLabel != null)
        {
            KillLabel.text = info.kill_player_num.ToString();
        }
        if (ScoreLabel != null)
        {
            ScoreLabel.text = info.score.ToString();
        }
        if (SelfFlag != null)
        {
            // Only the host's row turns SelfFlag on; every other row turns it off, which also
            // clears the flag on reused cells.
            SelfFlag.SetActive(info.roleId == UEGlobal.GetHostPlayerID());
        }
    }
}
