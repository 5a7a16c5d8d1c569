/// <summary>
/// Fills one ranking row from a killer entry. Rank is the zero-based list index, so index 0 shows
/// as rank 1 and uses GetRankSprite(1) for both sprites. The self flag shows only on the host
/// player's own row.
/// </summary>
public class DlgLeagueRankCell : DlgGridCell
{
	public UISprite RankSp1;
	public UISprite RankSp2;
	public UILabel RankLabel;
	public UISprite Icon;
	public UILabel NameLabel;
	public UILabel KillLabel;
	public UILabel ScoreLabel;
	public UnityEngine.GameObject SelfFlag;

	public void SetInfo(UEGSS2CLeagueKillerTopList.KillerInfo info, int rank)
	{
		if (RankSp1 != null)
			UEUITools.SetSpriteName(RankSp1, UEPlayerUtil.GetRankSprite(rank + 1));
		if (RankSp2 != null)
			UEUITools.SetSpriteName(RankSp2, UEPlayerUtil.GetRankSprite(rank + 1));
		if (RankLabel != null)
			RankLabel.text = (rank + 1).ToString();

		if (Icon != null)
			UEUITools.SetSpriteName(Icon, UEPlayerUtil.GetHeadIcon(info.prof, info.gender));
		if (NameLabel != null)
			NameLabel.text = info.name;
		if (KillLabel != null)
			KillLabel.text = info.kills.ToString();
		if (ScoreLabel != null)
			ScoreLabel.text = info.score.ToString();
		if (SelfFlag != null)
			SelfFlag.SetActive(info.roleId == UEGlobal.GetHostPlayerID());
	}
}
