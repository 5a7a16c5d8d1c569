/*
 * Manages a strip of welfare entry buttons. OnInit binds their click handlers, sorts them with
 * visible buttons first and then by x position, and records each sorted button's slot index and x
 * coordinate. Tick calls CheckPushWelfare once every SLOW_TICK_FRAME_INTERNAL milliseconds of
 * frame time. CheckPushWelfare sets each button's visibility from the welfare, news and server
 * state. It then calls SetButtonPosition, which packs visible buttons into the leftmost recorded
 * slots, and SetButtonShow, which hides buttons past ShowBtnNumWithBuff while the buff dialog has
 * content. Seven-day, push and package clicks are refused under IsServerCentral.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgWelfareBtn : DlgChild
{
    /// <summary>
    /// 检查是否需要推送活动的间隔时间
    /// </summary>
    private const int SLOW_TICK_FRAME_INTERNAL = 2000;

    /// <summary>
    /// 7日目标等级按钮
    /// </summary>
    public DlgButton WelfareSevenDaysBtn;

    /// <summary>
    /// 首充按钮
    /// </summary>
    public DlgButton WelfarePushBtn;

    /// <summary>
    /// 精品礼包
    /// </summary>
    public DlgButton WelfarePackage;

    /// <summary>
    /// 游戏资讯
    /// </summary>
    public DlgButton WelfareWhatsNew;

    /// <summary>
    /// 首充按钮上的活动名字
    /// </summary>
    public UILabel WelfareName;

    /// <summary>
    /// 具备不同类型的buff 福袋中 可以同时存在两个
    /// </summary>
    public int ShowBtnNumWithBuff = 2;

    /// <summary>
    /// 当前的首充活动
    /// </summary>
    private UEWelfareActivity mPushActivity;

    /// <summary>
    /// 慢循环计数器
    /// </summary>
    private UECounter mSlowTickCounter;

    /// <summary>
    /// Pairs a button with the slot it held after the initial sort. The index never changes and
    /// breaks ties when SetButtonPosition re-sorts.
    /// </summary>
    class ButtonIndex
    {
        public DlgButton button;
        public int index;
    }

    //按顺序放在list<button>,排序的时候按原始位置和是否显示确定顺序
    private List<ButtonIndex> welfareButtonPostions = new List<ButtonIndex>();
    /// <summary>
    /// Entry i is the x coordinate of slot i, recorded in the same order as the index values were
    /// handed out.
    /// </summary>
    private List<float> buttonXpostion = new List<float>(); // 添加前记录所有按钮的位置
	/// <summary>
	/// OnInit
	/// </summary>
	public override void OnInit()
	{
        base.OnInit();

        mSlowTickCounter = new UECounter();
        // Tick feeds the counter in milliseconds, so this gives 2000 ms between visibility passes.
        mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;

        List<DlgButton> buttonLists = new List<DlgButton>();

        if (WelfareSevenDaysBtn != null)
        {
            WelfareSevenDaysBtn.SetOnClickCallback(WelfareSevenDaysBtnOnClick);
            // Buttons are shown before sorting so visibility does not push them behind the others.
            // The package button is not shown here, so its current visibility decides whether it
            // sorts ahead.
            WelfareSevenDaysBtn.Show();
            buttonLists.Add( WelfareSevenDaysBtn );
        }
        if (WelfarePushBtn != null)
        {
            WelfarePushBtn.SetOnClickCallback(WelfareFirstChargeBtnOnClick);
            WelfarePushBtn.Show();
            buttonLists.Add(WelfarePushBtn);
        }
        if (null != WelfareWhatsNew)
        {
            if (UEDistrictConf.Is3rdPartyWhatsNew())
            {
                WelfareWhatsNew.SetOnClickCallback(LineInGameNoticeBtnOnClick);
            }
            else
            {
                WelfareWhatsNew.SetOnClickCallback(LatestGameOnClick);
            }

            WelfareWhatsNew.Show();
            buttonLists.Add(WelfareWhatsNew);
        }
        if (WelfarePackage != null)
        {
            WelfarePackage.SetOnClickCallback(WelfarePackageBtnOnClick);
            buttonLists.Add(WelfarePackage);
        }

        // 排序
        buttonLists.Sort(SortByPosition);
        buttonXpostion.Clear();
        welfareButtonPostions.Clear();
        // For example, visible buttons at x = -100, 0 and 100 plus a hidden package button at x =
        // 200 get indices 0 to 3 and slot x values -100, 0, 100 and 200.
        for (int i=0; i<buttonLists.Count; i++)
        {
            ButtonIndex index = new ButtonIndex();
            index.button = buttonLists[i];
            index.index = i;
            welfareButtonPostions.Add(index);
            buttonXpostion.Add(buttonLists[i].transform.localPosition.x);
        }

        // Runs once here so visibility and layout are set before the first slow tick.
        CheckPushWelfare();
	}
    
    /// <summary>
    /// Puts visible buttons before hidden ones, then orders them left to right; used only for the
    /// initial ordering in OnInit.
    /// </summary>
    private int SortByPosition(DlgButton a, DlgButton b)
    {
        if (a.IsShow() && !b.IsShow())
            return -1;
        else if (b.IsShow() && !a.IsShow())
            return 1;
        if (a.transform.localPosition.x < b.transform.localPosition.x)
            return -1;
        return 1;
    }

    /// <summary>
    /// Puts visible buttons before hidden ones, then orders them by recorded slot index, so visible
    /// buttons keep their relative order.
    /// </summary>
    private int SortByShow(ButtonIndex a, ButtonIndex b)
    {
        if (a.button.IsShow() && !b.button.IsShow())
            return -1;
        else if (b.button.IsShow() && !a.button.IsShow())
            return 1;
        if (a.index < b.index)
            return -1;
        return 1;
    }

    /// <summary>
    /// 根据按钮显示情况 重新设置按钮的位置
    /// </summary>
    private void SetButtonPosition()
    {
        if (welfareButtonPostions != null && buttonXpostion != null)
        {
            // For example, with slots -100, 0 and 100, hiding the middle button reorders the list
            // as first, third, middle. The third button moves to 0 and the hidden one to 100,
            // while y and z keep their values.
            welfareButtonPostions.Sort(SortByShow);
            for (int i = 0; i < welfareButtonPostions.Count; ++i)
            {
                if (buttonXpostion.Count > i)
                    welfareButtonPostions[i].button.transform.localPosition = new Vector3(buttonXpostion[i], welfareButtonPostions[i].button.transform.localPosition.y, welfareButtonPostions[i].button.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// 根据buff 决定是否显示按钮
    /// </summary>
    public void SetButtonShow()
    {
        DlgHostPlayerBuff dlgBuff = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
        if (welfareButtonPostions != null)
        {
            for (int i = 0; i < welfareButtonPostions.Count; ++i)
            {
                // After SetButtonPosition, visible buttons sit at the front, so with the default
                // of 2, every button from the third entry on is hidden while the buff dialog is
                // non-empty. This only hides buttons, which keep their assigned slot; a button
                // returns only when a later CheckPushWelfare shows it again.
                if (i >= ShowBtnNumWithBuff && dlgBuff != null && !dlgBuff.isEmpty())
                {
                    welfareButtonPostions[i].button.Show(false);
                }
            }
        }
    }

    /// <summary>
    /// OnShow
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();

        // Resets tween 0 before playing it, so it starts from the beginning each time the strip is
        // shown.
        UEUITools.ResetTween(this, 0);
        UEUITools.PlayTween(this, 0);
    }

    /// <summary>
    /// 慢循环，检查状态
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if (mSlowTickCounter != null)
        {
            // Frame time is converted to milliseconds and truncated to uint. When the counter
            // fills, it is reset and the visibility pass runs.
            mSlowTickCounter.IncCounter((uint)(Time.deltaTime * 1000));
            if (mSlowTickCounter.IsFull())
            {
                mSlowTickCounter.Reset(false);

                CheckPushWelfare();
            }
        }
    }

    /// <summary>
    /// CheckPushWelfare
    /// </summary>
    public void CheckPushWelfare()
    {
        if (UEGlobal.GetWelfareMan() != null)
        {
            //检查7日目标等级
            if (WelfareSevenDaysBtn != null)
            {
                // If no activity has this ID, the button keeps its current visibility; otherwise
                // it is hidden only once the activity is out of date.
                UEWelfareActivity act = UEGlobal.GetWelfareMan().GetActivityByID(6);
                if (act != null)
                {
                    WelfareSevenDaysBtn.Show(act.GetState() != UEWelfareActivity.ActivityState.OutofDate);
                }
            }


            if (WelfarePushBtn != null && UEGlobal.GetWelfareMan() != null)
            {
                // The current push activity is cached for the click handler, which selects it on
                // the welfare tab.
                mPushActivity = UEGlobal.GetWelfareMan().GetCurPushActivity();
                if (mPushActivity != null)
                {
                    WelfarePushBtn.Show(true);

                    if (WelfareName != null)
                    {
                        WelfareName.text = mPushActivity.GetPushName();
                    }
                }
                else
                {
                    WelfarePushBtn.Show(false);
                }

                // Called in both branches, so in the hidden case it receives a null activity.
                DlgWelfareCell.HandleWelfareRedPoint(mPushActivity, WelfarePushBtn);
            }

            if (WelfarePackage != null && UEGlobal.GetWelfareMan() != null)
            {
                UEWelfareActivity[] activitys = UEGlobal.GetWelfareMan().GetWelfarePackage();
                // Shown only when the manager reports at least one package activity and
                // IsServerCentral is false.
                if (activitys != null && activitys.Length > 0 && !UEGlobal.IsServerCentral())
                {
                    WelfarePackage.Show(true);
                }
                else
                {
                    WelfarePackage.Show(false);
                }
            }

            if(WelfareWhatsNew != null)
            {
                if (UEGlobal.IsServerCentral())
                {
                    WelfareWhatsNew.Show(false);
                }
                else if(UEGlobal.GetLatestGame() != null)
                {
                    // Outside IsServerCentral, a null GetLatestGame leaves this button's
                    // visibility as it was.
                    WelfareWhatsNew.Show(UEDistrictConf.Is3rdPartyWhatsNew() || UEGlobal.GetLatestGame().DoesAllNewsDisplay());
                }
            }
            //根据显示情况设置button 位置
            SetButtonPosition();
            
            //根据buff 设置显示
            SetButtonShow();
        }
    }

    /// <summary>
    /// 游戏资讯按钮点击
    /// </summary>
    private void LatestGameOnClick()
    {
        DlgWhatsNewMain dialog = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNewMain>();
    }

    /// <summary>
    /// WelfareSevenDaysBtn
    /// </summary>
    private void WelfareSevenDaysBtnOnClick()
    {
        // Refused with a notice under IsServerCentral or inside a blood-arena instance; each check
        // returns before the dialog opens.
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"));
            return;
        }

        //战舰类型玩法专属活动中 也封闭
        if(UEGlobal.GetBloodArenaMan().IsInBloodArenaInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_FORBID"));
            return;
        }

        UEGlobal.GetUIMan().OpenDialog<DlgWelfareSevenDays>();
    }
    
    /// <summary>
    /// 首充按钮点击
    /// </summary>
    private void WelfareFirstChargeBtnOnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"));
            return;
        }

        //战舰类型玩法专属活动中 也封闭
        if (UEGlobal.GetBloodArenaMan().IsInBloodArenaInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_FORBID"));
            return;
        }

        // Does nothing without a push activity cached by the last CheckPushWelfare pass.
        if (mPushActivity != null)
        {
            DlgChargeMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>();
            if (dlg != null)
            {
                dlg.ClickTab(DlgChargeMain.ChargeTab.WELFARE);

                // DlgWelfare is looked up after the welfare tab is clicked, and the activity is
                // selected only if that dialog is found.
                DlgWelfare dlgWelfare = UEGlobal.GetUIMan().GetDialog<DlgWelfare>();
                if (dlgWelfare != null)
                {
                    dlgWelfare.SelectActivity(mPushActivity.GetID());
                }
            }
        }
        
    }

    private void LineInGameNoticeBtnOnClick()
    {
        if (null != GLink.sharedInstance())
        {
            GLink.sharedInstance().executeHome();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Nulling the lists makes later SetButtonPosition and SetButtonShow calls skip their work.
        welfareButtonPostions = null;
        buttonXpostion = null;
    }

    /// <summary>
    /// 精品礼包
    /// </summary>
    private void WelfarePackageBtnOnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"));
            return;
        }

        DlgWelfarePackage dlg = UEGlobal.GetUIMan().GetDialog<DlgWelfarePackage>();
        // Works as a toggle: it opens the package dialog when it is missing or hidden, and closes
        // it otherwise.
        if (dlg == null || !dlg.IsShow())
        {
            UEGlobal.GetUIMan().OpenDialog<DlgWelfarePackage>();
        }
        else
        {
            UEGlobal.GetUIMan().CloseDialog<DlgWelfarePackage>();
        }
    }
}
