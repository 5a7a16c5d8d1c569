/*
 * Displays one guild in the search list and sends the join request for that guild. Init reads a
 * LeagueBasicInfo and shows the name, camp, member count against the level's cap, leader and
 * level. It also picks which of the join button, applied marker and full marker is visible, and
 * caches the league, its camp and the full flag. JoinBtnOnClick and TryDisableJoinBtn rely on
 * those cached values, and the list panel calls TryDisableJoinBtn on every cell after an
 * apply-to-all request.
 */
using GNET.Rpcdata;
using UnityEngine;

public class DlgLeagueJoinCell : DlgScrollCell
{
    public UILabel CampName = null; //阵营名称
    public UILabel LeagueName = null;   //公会名称
    public UILabel MemberNum = null;    //成员数量
    public UILabel ChairmanName = null; //会长名称
    public UILabel Level = null;    //公会等级
    public DlgButton JoinBtn = null;    //申请加入按钮
    public GameObject AppliedObj = null;    //已申请按钮
    public GameObject FullObj = null;   //人数超过限制

    public GameObject Back1 = null;
    public GameObject Back2 = null;

    LeagueBasicInfo mLeague = null;

    /// <summary>
    /// Set in Init and read by TryDisableJoinBtn to decide whether the applied marker may appear.
    /// </summary>
    bool isFull = false;    //当前公会已满标志位

    /// <summary>
    /// Used for the camp label when the league has no camp.
    /// </summary>
    Color32 mDefaultCampColor = Color.white;    //默认的阵营色

    UECampBattleMan.CAMP_ENUM mCamp = UECampBattleMan.CAMP_ENUM.E_NULL_CAMP;

    /// <summary>
    /// 根据数据初始化显示内容
    /// </summary>
    /// <param name="league"></param>
    public void Init(LeagueBasicInfo league)
    {
        mLeague = league;
        // A null league returns before any label is touched, so the cell keeps whatever it showed
        // before.
        if (mLeague == null) return;

        mCamp = (UECampBattleMan.CAMP_ENUM)league.camp_id;

        if (LeagueName != null)
        {
            LeagueName.text = UEDataUtil.UnmarshalString(mLeague.league_name);
        }

        if (CampName != null)
        {

            CampName.text = UECampBattleMan.GetCampName(mCamp);
            if (mCamp != UECampBattleMan.CAMP_ENUM.E_NULL_CAMP)
            {
                CampName.color = UECampBattleMan.GetCampColor(mCamp);
            }
            else
            {
                CampName.color = mDefaultCampColor;
            }
        }

        // The member cap comes from the league manager by guild level; without a manager it is 0,
        // so any member count of 0 or more counts as full. Example: cap 30 and 30 members gives
        // full, red text, FullObj shown and JoinBtn hidden.
        int maxnum = (UEGlobal.GetLeagueMan() != null ? UEGlobal.GetLeagueMan().GetMaxAllNum(mLeague.level) : 0);
        isFull = mLeague.member_num >= maxnum;
        if (MemberNum != null)
        {
            MemberNum.text = UIUtility.GetProgressText(mLeague.member_num, maxnum);
            MemberNum.color = (mLeague.member_num < maxnum ? Color.green : Color.red);

            if (JoinBtn != null)
            {
                JoinBtn.Show(!isFull);
            }

            if (AppliedObj != null)
            {
                // The applied marker is first shown whenever the league is not full; the status
                // check further down settles its final state.
                AppliedObj.SetActive(!isFull);
            }

            if (FullObj != null)
            {
                FullObj.SetActive(isFull);
            }
        }

        if (ChairmanName != null)
        {
            ChairmanName.text = UEDataUtil.UnmarshalString(mLeague.chairman_name);
        }

        if (Level != null)
        {
            Level.text = UIUtility.GetLevelText(mLeague.level);
        }

        if (JoinBtn != null)
        {
            JoinBtn.SetOnClickCallback(JoinBtnOnClick);
        }

        // For a league that is not full, the status bit tested with mask 8 decides the final
        // state: when set, the applied marker shows and the join button hides; when clear, the
        // reverse.
        if (AppliedObj != null && !isFull)

        {
            uint state = mLeague.status;

            if ((state & 8u) != 0) //已经申请了
            {
                AppliedObj.SetActive(true);
                JoinBtn.gameObject.SetActive(false);
            }
            else
            {
                AppliedObj.SetActive(false);
                JoinBtn.gameObject.SetActive(true);
            }
        }
    }

    //先检测阵营，不同阵营不允许加入
    void JoinBtnOnClick()
    {
        // Joining is allowed only if the host has no camp or the same camp as the league;
        // otherwise an error notice is shown and nothing is sent.
        UECampBattleMan.CAMP_ENUM camp = UECampBattleMan.GetHostPlayerCamp();
        if (camp != UECampBattleMan.CAMP_ENUM.E_NULL_CAMP && camp != mCamp)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAMP_JOIN_LEGAUE_ERRO"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (mLeague != null)
        {
				if (UEGlobal.GetLeagueMan() != null)
				{
						UEGlobal.GetLeagueMan().RequestJoinLeague(mLeague.league_id);
				}

        // The button is hidden right after the request is sent, without waiting for a reply.
        TryDisableJoinBtn();
      }
    }

    /// <summary>
    /// 判断是否要隐藏申请按钮
    /// </summary>
    public void TryDisableJoinBtn()
    {
			// Uses the same camp rule as JoinBtnOnClick: a cell whose camp the host cannot join is
			// left unchanged, so apply-to-all does not hide its button. Otherwise the join button
			// is hidden and, unless the league is full, the applied marker appears.
			UECampBattleMan.CAMP_ENUM camp = UECampBattleMan.GetHostPlayerCamp();
			if (camp != UECampBattleMan.CAMP_ENUM.E_NULL_CAMP && camp != mCamp)
			{
				return;
			}

			if (!isFull)
        {
            AppliedObj.SetActive(true);
        }
        JoinBtn.gameObject.SetActive(false);
    }
}
