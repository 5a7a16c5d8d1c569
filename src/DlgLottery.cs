/*
 * Runs the lottery screen: fourteen DlgLotteryType panels get a fund and draw type at init, and
 * ShowLotteryType, also reachable from OperateCall with a numeric string, shows one category's
 * group and hides the rest. The visible group becomes mCurShowLotteryTypeLst, which Tick steps
 * once per second and which UpdateView and OnClose walk. When a result arrives, ShowLotteryResult
 * hides the 2D widgets and ball, plays the prize effect and opens the result dialog after a delay;
 * ShowAll(true) restores the normal state. Ball and background effects load once and are destroyed
 * on close.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DlgLottery : Dlg3DPanel
{
    //  顶格显示的2D
    public GameObject[] Dlg2DWidgets;

    // 3D显示的特效
    public Transform EffectRootBall;
    /// <summary>
    /// Reset3DState destroys every child of this root, so prize effects placed here last only until
    /// the next reset.
    /// </summary>
    public Transform EffectRootPrize;
    public Transform EffectRootNormal;

    /// <summary>
    /// 所有要显示的界面
    /// </summary>
    public enum SHOW_LOTTERY_TYPE
    {
        /// <summary>
        /// Values double as loop indices in ShowLotteryType and as the accepted range in
        /// OperateCall; COUNT marks the end, so a new category must go before it.
        /// </summary>
        LUCK = 0,
        MOUNT,
        CAMP,
        COUNT
    }

    // 抽奖类型
    public DlgLotteryType MoneyOneLottery;
    public DlgLotteryType MoneyTenLottery;
    public DlgLotteryType CashOneLottery;
    public DlgLotteryType CashTenLottery;
    public DlgLotteryType HornorLottery;
    public DlgLotteryType JusticeLottery;
    public DlgLotteryType MountMoneyOneLottery;
    public DlgLotteryType MountMoneyTenLottery;
    public DlgLotteryType MountCashOneLottery;
    public DlgLotteryType MountCashTenLottery;
    public DlgLotteryType CampAOneLottery;
    public DlgLotteryType CampATenLottery;
    public DlgLotteryType CampBOneLottery;
    public DlgLotteryType CampBTenLottery;

    private SHOW_LOTTERY_TYPE mCurShowLotteryType;
    /// <summary>
    /// Null until ShowLotteryType first runs, which every loop reading it allows for.
    /// </summary>
    private List<DlgLotteryType> mCurShowLotteryTypeLst;
    
    private UECounter mCounter;

    private UIEffect mBallEffect;

	public string EffectPathBall = "Effect&UI&Prefabs&UI_10LianChou_Qiu";
    // 中奖特效地址
	public string EffectPathPrize = "Effect&UI&Prefabs&UI_10LianChou_Qiu";	
    // 中奖后的背景特效地址
	public string EffectPathNormal = "Effect&UI&Prefabs&UI_10LianChou_FaZhen";

	public string EffectPathNormal1 = "Effect&UI&Prefabs&UI_10LianChou_BeiJing";

	private UIEffect mBgEffect;
	private UIEffect mBgEffect1;

    /// <summary>
    /// Seconds between a result arriving and the result dialog opening.
    /// </summary>
    public float ShowResultDlgTime = 3.0f;
   
    public override void OnInit()
    {
        base.OnInit();
        mCounter = new UECounter();
        // Tick feeds milliseconds: at 30 fps each frame adds (uint)33.3 = 33 ms, so the visible
        // group ticks about every 31 frames.
        mCounter.period = 1000;    // 设置为1000ms

        // A null slot is skipped, so a prefab may leave any panel unassigned.
        if (MoneyOneLottery != null)
        {
            MoneyOneLottery.SetLotteryType(UELottery.FUND_TYPE.MONEY, UELottery.DRAW_TYPE.ONE_TIME);
        }
        if (MoneyTenLottery != null)
        {
            MoneyTenLottery.SetLotteryType(UELottery.FUND_TYPE.MONEY, UELottery.DRAW_TYPE.TEN_TIME);
        }
        if (CashOneLottery != null)
        {
            CashOneLottery.SetLotteryType(UELottery.FUND_TYPE.CASH, UELottery.DRAW_TYPE.ONE_TIME);
        }
        if (CashTenLottery != null)
        {
            CashTenLottery.SetLotteryType(UELottery.FUND_TYPE.CASH, UELottery.DRAW_TYPE.TEN_TIME);
        }
        if (HornorLottery != null)
        {
            HornorLottery.SetLotteryType(UELottery.FUND_TYPE.HONOR, UELottery.DRAW_TYPE.ONE_TIME);
        }
        if (JusticeLottery != null)
        {
            JusticeLottery.SetLotteryType(UELottery.FUND_TYPE.JUSTICE, UELottery.DRAW_TYPE.ONE_TIME);
        }

        if (MountMoneyOneLottery != null)
        {
            MountMoneyOneLottery.SetLotteryType(UELottery.FUND_TYPE.MONEY_MOUNT, UELottery.DRAW_TYPE.ONE_TIME);
        }
        if (MountMoneyTenLottery != null)
        {
            MountMoneyTenLottery.SetLotteryType(UELottery.FUND_TYPE.MONEY_MOUNT, UELottery.DRAW_TYPE.TEN_TIME);
        }
        if (MountCashOneLottery != null)
        {
            MountCashOneLottery.SetLotteryType(UELottery.FUND_TYPE.CASH_MOUNT, UELottery.DRAW_TYPE.ONE_TIME);
        }
        if (MountCashTenLottery != null)
        {
            MountCashTenLottery.SetLotteryType(UELottery.FUND_TYPE.CASH_MOUNT, UELottery.DRAW_TYPE.TEN_TIME);
        }

        if (CampAOneLottery != null)
        {
            CampAOneLottery.SetLotteryType(UELottery.FUND_TYPE.CAMPA, UELottery.DRAW_TYPE.ONE_TIME);
        }
        if (CampATenLottery != null)
        {
            CampATenLottery.SetLotteryType(UELottery.FUND_TYPE.CAMPA, UELottery.DRAW_TYPE.TEN_TIME);
        }
        if (CampBOneLottery != null)
        {
            CampBOneLottery.SetLotteryType(UELottery.FUND_TYPE.CAMPB, UELottery.DRAW_TYPE.ONE_TIME);
        }
        if (CampBTenLottery != null)
        {
            CampBTenLottery.SetLotteryType(UELottery.FUND_TYPE.CAMPB, UELottery.DRAW_TYPE.TEN_TIME);
        }

        // The callbacks store each loaded UIEffect so OnClose can destroy it; both background
        // effects share EffectRootNormal.
        if (EffectRootBall != null)
        {
            UEGlobal.AddUIEffect(EffectPathBall, EffectRootBall, AddEffectBallBack);
        }

		if (EffectRootNormal != null)
		{
			UEGlobal.AddUIEffect(EffectPathNormal, EffectRootNormal, AddBgEffectBallBack);
			UEGlobal.AddUIEffect(EffectPathNormal1, EffectRootNormal, AddFZEffectBallBack);
		}

         // Starts with 2D widgets shown and 3D state reset; no group is visible until
         // ShowLotteryType runs.
         ShowAll(true);
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void UpdateView() 
    {
        // Refreshes only the visible group; hidden groups are left alone.
        if (mCurShowLotteryTypeLst != null)
        {
            for (int i = 0; i < mCurShowLotteryTypeLst.Count; i++)
            {
                if (mCurShowLotteryTypeLst[i] != null)
                {
                    mCurShowLotteryTypeLst[i].Refresh();
                }
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        uint deltaTime = (uint)(Time.deltaTime * 1000);

        if (mCounter != null && mCounter.IncCounter(deltaTime))
        {
            if (mCurShowLotteryTypeLst != null)
            {
                for (int i = 0; i < mCurShowLotteryTypeLst.Count; i++)
                {
                    if (mCurShowLotteryTypeLst[i] != null)
                    {
                        mCurShowLotteryTypeLst[i].Tick();
                    }
                }
            }

            // Reset after each firing so the next step comes a full period later.
            mCounter.Reset(false);
        }
    }

    /// <summary>
    /// 显示指定类型的Lottery 
    /// </summary>
    /// <param name="showType"></param>
    public void ShowLotteryType(SHOW_LOTTERY_TYPE showType) 
    {
        mCurShowLotteryType = showType;
        int showTypeIndex = (int)showType;

        // Every category is walked, not just the chosen one: switching from LUCK to MOUNT hides
        // the six luck panels, then shows and Inits the four mount panels.
        for (int i = 0; i < (int)SHOW_LOTTERY_TYPE.COUNT; i++)
        {
            List<DlgLotteryType> typeLst = GetShowLotteryType((SHOW_LOTTERY_TYPE)i);

            if (i == showTypeIndex)
            {
                // The chosen group's list is kept for Tick, UpdateView and OnClose.
                mCurShowLotteryTypeLst = typeLst;
            }

            for (int j = 0; j < typeLst.Count; j++)
            {
                if (typeLst[j] != null)
                {
                    if (i == showTypeIndex)
                    {
                        typeLst[j].Show(true);
                        typeLst[j].Init();
                    }
                    else
                    {
                        typeLst[j].Show(false);
                    }
                }
            }

        }

    }

    private List<DlgLotteryType> GetShowLotteryType(SHOW_LOTTERY_TYPE showType)
    {
        // A new list is built on every call and may hold null entries; COUNT or any other
        // unmatched value yields an empty list.
        List<DlgLotteryType> typeList = new List<DlgLotteryType>();

        if (showType == SHOW_LOTTERY_TYPE.LUCK)
        {
            typeList.Add(MoneyOneLottery);
            typeList.Add(MoneyTenLottery);
            typeList.Add(CashOneLottery);
            typeList.Add(CashTenLottery);
            typeList.Add(HornorLottery);
            typeList.Add(JusticeLottery);
        }

        if (showType == SHOW_LOTTERY_TYPE.MOUNT)
        {
            typeList.Add(MountMoneyOneLottery);
            typeList.Add(MountMoneyTenLottery);
            typeList.Add(MountCashOneLottery);
            typeList.Add(MountCashTenLottery);
        }

        if (showType == SHOW_LOTTERY_TYPE.CAMP)
        {
            typeList.Add(CampAOneLottery);
            typeList.Add(CampATenLottery);
            typeList.Add(CampBOneLottery);
            typeList.Add(CampBTenLottery);
        }

        return typeList;
    }


    /// <summary>
    /// 当收到当前类型的抽奖结果时
    /// </summary>
    public void ShowLotteryResult() 
    {
        // Old prize effects are cleared first, which also re-shows the ball root, so the ball root
        // is hidden again further down.
        Reset3DState();

        UpdateView();

        ShowAll(false);
        
        ShowResultEffect();

        if (EffectRootBall != null)
        {
            EffectRootBall.gameObject.SetActive(false);
        }

        // 显示抽奖结果面板
        UEGlobal.GetUIMan().CloseDialog<DlgLotteryResult>();

        // The result dialog closed just above reopens after ShowResultDlgTime seconds (3 by
        // default), while the result tween starts at once.
        StartCoroutine(ShowResultDlg());
        UEUITools.PlayTween(gameObject, (int)DISPLAY_INDEX.DISPLAY_RESULT, true, false);
    }

    private void ShowResultEffect()
    {
        // Added with no callback, so no field holds this effect; it goes only when Reset3DState
        // clears EffectRootPrize.
        UEGlobal.AddUIEffect(EffectPathPrize, EffectRootPrize);
    }

    private IEnumerator ShowResultDlg()
    {
        yield return new WaitForSeconds(ShowResultDlgTime);

        UEGlobal.GetUIMan().OpenDialog<DlgLotteryResult>(false);
    }

    /// <summary>
    /// 显示隐藏所有的
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowAll(bool isShow) 
    {
        for (int i = 0; i < Dlg2DWidgets.Length; i++)
        {
            Dlg2DWidgets[i].SetActive(isShow);
        }

        if (isShow)
        {
            // Only showing resets 3D state; hiding leaves the prize effect of a result in place.
            Reset3DState();
        }

    }

    // 3D状态还原
    public void Reset3DState() 
    {
        if (EffectRootPrize != null)
        {
            UEMonoTools.DestroyAllChildren(EffectRootPrize.gameObject);
        }

        if (EffectRootBall != null)
        {
            EffectRootBall.gameObject.SetActive(true);
        }
    }

    private void AddEffectBallBack(UIEffect effect) 
    {
        mBallEffect = effect;
    }

	private void AddBgEffectBallBack(UIEffect effect)
	{
		mBgEffect = effect;
	}

	private void AddFZEffectBallBack(UIEffect effect)
	{
		mBgEffect1 = effect;
	}
    public override void OnClose()
    {
        base.OnClose();
        if (mBallEffect != null)
        {
            // Each stored effect is destroyed and its field nulled, so a second close skips it.
            mBallEffect.Destory();
            mBallEffect = null;
        }

		if (mBgEffect != null)
		{
			mBgEffect.Destory();
			mBgEffect = null;
		}

		if (mBgEffect1 != null)
		{
			mBgEffect1.Destory();
			mBgEffect1 = null;
		}

        if (mCurShowLotteryTypeLst != null)
        {
            // Only the visible group is closed.
            for (int i = 0; i < mCurShowLotteryTypeLst.Count; i++)
            {
                if (mCurShowLotteryTypeLst[i] != null)
                {
                    mCurShowLotteryTypeLst[i].Close();
                }
            }
        }
        
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        
        int showTypeInt = 0;
        // Non-numeric or out-of-range strings are ignored: "1" shows MOUNT, while "-1" or "3"
        // (COUNT) returns without change.
        if(int.TryParse(str, out showTypeInt))
        {
            if (showTypeInt < 0 || showTypeInt >= (int)SHOW_LOTTERY_TYPE.COUNT)
            {
                return;
            }

            ShowLotteryType((SHOW_LOTTERY_TYPE)showTypeInt);
        }
    }
}
