/*
 * Lets the host player of an engaged couple pick an invitation date and time on three endless
 * scroll wheels, choose recipients, edit a message and send the invitation to the server. OnShow
 * loads the marriage config and the couple data, then Refresh fills the couple labels and decides
 * whether the host's side is still on its first send (its *_first value is zero). Refresh then
 * anchors mBaseDate, builds the wheels and locks or unlocks the inputs. A send goes through
 * OnSendClick; a resend first shows a cost confirmation whose callback checks cash before
 * SendMail. SendMail rebuilds a DateTime from the wheel indexes and mBaseDate, formats the mail
 * and calls UEC2SCmd.SendInvitation.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class DlgMarriageInfoEngagedSendInvite : DlgPanel
{
    /// <summary>
    /// Number of consecutive days offered on the day wheel; index 0 is the day of mBaseDate.
    /// </summary>
    private const int MAX_SELECT_DAY = 20;
    public DlgCheckBox LeagueCheck;
    public DlgCheckBox FriendCheck;
    public GameObject WeddingTypeBg0;
    public GameObject WeddingTypeBg1;
    public UILabel BrideProfLabel;
    public UILabel BrideLvLabel;
    public UILabel BrideNameLabel;
    public UILabel GroomProfLabel;
    public UILabel GroomLvLabel;
    public UILabel GroomNameLabel;
    public UIInput InputLabel;
    public GameObject SendFlag;

    public DlgEndlessCenterScrollView DayScrollView;
    public DlgEndlessCenterScrollView HourScrollView;
    public DlgEndlessCenterScrollView MinuteScrollView;
    public DlgButton SendBtn;
    public DlgButton ReSendBtn;
    public DlgButton NextBtn;
    public DlgButton PreBtn;
    public UILabel ReSendCostLabel;
    public GameObject InputCover;
    public GameObject DayCover;
    public GameObject HourCover;
    public GameObject MinCover;

    private UEHostMarry mHostMarry;
    private MARRIED_CONFIG mConfig;
    /// <summary>
    /// Anchor for both the day labels and SendMail's date arithmetic: day wheel index i means
    /// mBaseDate.AddDays(i), so it must not change between SetWeddingDay and a send.
    /// </summary>
    private DateTime mBaseDate;
    /// <summary>
    /// Filled by SetWeddingDay and read by index in DayCellCreate, so it has to be rebuilt before
    /// DayScrollView.Init.
    /// </summary>
    private List<string> mDayList = new List<string>();
    /// <summary>
    /// First-send state seen by the last Refresh; RefreshFirstState compares against it to avoid
    /// needless rebuilds.
    /// </summary>
    private bool mIsFirstSend;

    public override void OnInit()
    {
        base.OnInit();
        if (SendBtn != null)
        {
            SendBtn.SetOnClickCallback(OnSendClick);
        }
        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(OnCancelClick);
        }
        if (PreBtn != null)
        {
            PreBtn.SetOnClickCallback(OnPreClick);
        }
        if (ReSendBtn != null)
        {
            ReSendBtn.SetOnClickCallback(OnReSendClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Config and couple data are fetched again on every show, so the panel reflects the
        // current marriage state.
        mConfig = UEDataUtil.GetMarryConfig();
        mHostMarry = UEGlobal.GetHostMerry();
        Refresh();
    }

    private void Refresh()
    {
        // When any of these is null, Refresh does nothing and the widgets keep whatever they
        // showed before.
        if (mConfig != null && mHostMarry != null &&
            mHostMarry.CoupleInfo != null)
        {
            if (WeddingTypeBg0 != null)
            {
                // Only indexes 0 and 1 have a background; any other index hides both.
                WeddingTypeBg0.SetActive(mHostMarry.CoupleInfo.wedding_index == 0);
            }
            if (WeddingTypeBg1 != null)
            {
                WeddingTypeBg1.SetActive(mHostMarry.CoupleInfo.wedding_index == 1);
            }
            if (GroomLvLabel != null)
            {
                GroomLvLabel.text = UEGlobal.GetString("LEVEL") + mHostMarry.CoupleInfo.husband_level;
            }
            if (GroomProfLabel != null)
            {
                GroomProfLabel.text = UEPlayerUtil.GetProfessionName(mHostMarry.CoupleInfo.husband_prof);
            }
            if (GroomNameLabel != null)
            {
                GroomNameLabel.text = mHostMarry.CoupleInfo.husband_name.getString("UNICODE");
            }
            if (BrideLvLabel != null)
            {
                BrideLvLabel.text = UEGlobal.GetString("LEVEL") + mHostMarry.CoupleInfo.wife_level;
            }
            if (BrideProfLabel != null)
            {
                BrideProfLabel.text = UEPlayerUtil.GetProfessionName(mHostMarry.CoupleInfo.wife_prof);
            }
            if (BrideNameLabel != null)
            {
                BrideNameLabel.text = mHostMarry.CoupleInfo.wife_name.getString("UNICODE");
            }

            // The range check guards the weddings array; an index outside it leaves the cost label
            // unchanged.
            if (mHostMarry.CoupleInfo.wedding_index >= 0 &&
                mHostMarry.CoupleInfo.wedding_index < mConfig.weddings.Length)
            {
                MARRIED_CONFIG.wedding weddItem = mConfig.weddings[mHostMarry.CoupleInfo.wedding_index];
                if (ReSendCostLabel != null)
                {
                    ReSendCostLabel.text = weddItem.invitation_cost.ToString();
                }
            }

            // The host is compared with both partners; the husband block runs second, so it wins
            // if both ids match. If neither matches, firstSend stays false and mBaseDate keeps its
            // previous value.
            bool firstSend = false;
            if (mHostMarry.CoupleInfo.wife == UEGlobal.GetHostPlayerID())
            {
                firstSend = (mHostMarry.CoupleInfo.wife_first == 0);
                if (!firstSend && mHostMarry.CoupleInfo.wife_time > 0)
                {
                    // After a send, the stored send time becomes the anchor, so the day wheel
                    // starts on that day and the hour and minute wheels land on its time, showing
                    // the invitation already sent.
                    mBaseDate = UETimeUtil.MakeTime((int)mHostMarry.CoupleInfo.wife_time, DateTimeKind.Unspecified);
                }
            }
            if (mHostMarry.CoupleInfo.husband == UEGlobal.GetHostPlayerID())
            {
                firstSend = (mHostMarry.CoupleInfo.husband_first == 0);
                if (!firstSend && mHostMarry.CoupleInfo.husband_time > 0)
                {
                    mBaseDate = UETimeUtil.MakeTime((int)mHostMarry.CoupleInfo.husband_time, DateTimeKind.Unspecified);
                }
            }
            if (firstSend)
            {
                // A first send anchors on server local time, so the day wheel starts at today.
                mBaseDate = UEGlobal.GetGame().GetServLocalTime();
            }

            mIsFirstSend = firstSend;
            if (firstSend)
            {
                if (InputLabel != null)
                {
                    InputLabel.value = GetDefaultMailContent();
                }
            }
            else
            {
                if (InputLabel != null)
                {
                    InputLabel.value = " ";
                }
            }

            SetWeddingDay();
            // Already sent: the covers block editing and only ReSend is offered.
            ShowSendCover(!firstSend);
        }
    }

    /// <summary>
    /// Builds the day labels from mBaseDate, e.g. a base of 30 Jan gives 30 Jan, 31 Jan, 1 Feb and
    /// so on to 18 Feb, since AddDays rolls over months. The hour and minute wheels hold 24 and 60
    /// cells, so a wheel index equals the hour or minute value.
    /// </summary>
    public void SetWeddingDay()
    {
        mDayList.Clear();
        for (int i = 0; i < MAX_SELECT_DAY; i++)
        {
            DateTime nextDate = mBaseDate.AddDays(i);
            string dayStr = string.Format(UEGlobal.GetString("STRING_DATE_MONTH_DAY"),
                nextDate.Month, nextDate.Day);
            mDayList.Add(dayStr);
        }
        if (DayScrollView != null)
        {
            DayScrollView.Init(mDayList.Count, DayCellCreate, null);
            DayScrollView.UpdateView(0);
        }
        if (HourScrollView != null)
        {
            HourScrollView.Init(24, HourCellCreate, null);
            HourScrollView.UpdateView(mBaseDate.Hour);
        }

        if (MinuteScrollView != null)
        {
            MinuteScrollView.Init(60, MinuteCellCreate, null);
            MinuteScrollView.UpdateView(mBaseDate.Minute);
        }
    }

    /// <summary>
    /// Recomputes the first-send flag with the same precedence as Refresh and rebuilds only when it
    /// differs; it expects mHostMarry and its CoupleInfo to be set, as OnShow does.
    /// </summary>
    public void RefreshFirstState()
    {
        bool firstSend = false;
        if (mHostMarry.CoupleInfo.wife == UEGlobal.GetHostPlayerID())
        {
            firstSend = (mHostMarry.CoupleInfo.wife_first == 0);
        }
        if (mHostMarry.CoupleInfo.husband == UEGlobal.GetHostPlayerID())
        {
            firstSend = (mHostMarry.CoupleInfo.husband_first == 0);
        }
        if (firstSend != mIsFirstSend)
        {
            Refresh();
        }
    }

    /// <summary>
    /// True means the invitation has been sent: covers and sent flag on, Send hidden, ReSend shown;
    /// false reverses every one of these.
    /// </summary>
    private void ShowSendCover(bool reSend)
    {
        if (InputCover != null)
        {
            InputCover.SetActive(reSend);
        }
        if (DayCover != null)
        {
            DayCover.SetActive(reSend);
        }
        if (HourCover != null)
        {
            HourCover.SetActive(reSend);
        }
        if (MinCover != null)
        {
            MinCover.SetActive(reSend);
        }
        if (SendBtn != null)
        {
            SendBtn.Show(!reSend);
        }
        if (ReSendBtn != null)
        {
            ReSendBtn.Show(reSend);
        }
        if (SendFlag != null)
        {
            SendFlag.SetActive(reSend);
        }
    }

    /// <summary>
    /// Cell callback for the day wheel; index is a position within the count given to Init, so it
    /// stays inside mDayList.
    /// </summary>
    private void DayCellCreate(DlgGridCell cell, int index)
    {
        UILabel timeLabel = cell.GetCellComponent<UILabel>(0);
        if (timeLabel != null)
        {
            timeLabel.text = mDayList[index];
        }
    }

    private void HourCellCreate(DlgGridCell cell, int index)
    {
        UILabel timeLabel = cell.GetCellComponent<UILabel>(0);
        if (timeLabel != null)
        {
            timeLabel.text = string.Format(UEGlobal.GetString("STRING_TIME_HOUR_SHORT"), index);
        }
    }

    private void MinuteCellCreate(DlgGridCell cell, int index)
    {
        UILabel timeLabel = cell.GetCellComponent<UILabel>(0);
        if (timeLabel != null)
        {
            timeLabel.text = string.Format(UEGlobal.GetString("STRING_TIME_MINUTE_SHORT"), index);
        }
    }

    /// <summary>
    /// A first send goes straight to SendMail. Otherwise the wedding's invitation_cost is shown in
    /// an OK/Cancel box and passed on as the first callback argument.
    /// </summary>
    private void OnSendClick()
    {
        if (mHostMarry == null || mHostMarry.CoupleInfo == null ||
            mConfig == null)
        {
            return;
        }
        bool firstSend = false;
        if (mHostMarry.CoupleInfo.husband == UEGlobal.GetHostPlayerID())
        {
            firstSend = (mHostMarry.CoupleInfo.husband_first == 0);
        }
        else if (mHostMarry.CoupleInfo.wife == UEGlobal.GetHostPlayerID())
        {
            firstSend = (mHostMarry.CoupleInfo.wife_first == 0);
        }
        if (!firstSend)
        {
            if (mHostMarry.CoupleInfo.wedding_index < 0 ||
                mHostMarry.CoupleInfo.wedding_index >= mConfig.weddings.Length)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_MAIL_ERRO_WEDDING"),
                    DlgTipMan.MessageType.ERROR);
                return;
            }
            int cost = mConfig.weddings[mHostMarry.CoupleInfo.wedding_index].invitation_cost;
            string popMsg = string.Format(UEGlobal.GetString("MARRY_RE_INVITE_COST"), cost);
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, popMsg,
                UEGlobal.GetString("MARRY_INVITE_TITLE"),
                PopUpCall, cost, null);
        }
        else
        {
            SendMail();
        }
    }

    private void PopUpCall(DlgMsgBox.MB_BUTTON whichBtn, object cost, object info2, object info3)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // Unboxes the int that OnSendClick passed to PopupMsgBox.
            int needCost = (int)cost;
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            long haveCost = 0;
            // SendMail runs only when CheckCash returns true; a null treasure means nothing is
            // sent.
            if (treasure != null && treasure.CheckCash(needCost, ref haveCost, true, true))
            {
                SendMail();
            }
        }
    }

    /// <summary>
    /// Repeats the state and wedding-index checks because it is also reached from the message box
    /// callback. For a resend, cash is checked again; when treasure is null that check is skipped
    /// and the send goes ahead.
    /// </summary>
    private void SendMail()
    {
        if (mHostMarry == null || mHostMarry.CoupleInfo == null ||
            mConfig == null)
        {
            return;
        }
        if (mHostMarry.CoupleInfo.wedding_index < 0 ||
            mHostMarry.CoupleInfo.wedding_index >= mConfig.weddings.Length)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_MAIL_ERRO_WEDDING"),
                DlgTipMan.MessageType.ERROR);
            return;
        }
        bool firstSend = false;
        if (mHostMarry.CoupleInfo.husband == UEGlobal.GetHostPlayerID())
        {
            firstSend = (mHostMarry.CoupleInfo.husband_first == 0);
        }
        else if (mHostMarry.CoupleInfo.wife == UEGlobal.GetHostPlayerID())
        {
            firstSend = (mHostMarry.CoupleInfo.wife_first == 0);
        }
        if (!firstSend)
        {
            int needCost = mConfig.weddings[mHostMarry.CoupleInfo.wedding_index].invitation_cost;
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            long haveCost = 0;
            if (treasure != null && !treasure.CheckCash(needCost, ref haveCost, true, true))
            {
                return;
            }
        }
        // 0 when both boxes are ticked or a checkbox is missing, 1 for friends only, 2 for league
        // only; neither ticked stops the send.
        uint recFlag = 0;
        if (LeagueCheck != null && FriendCheck != null)
        {
            if (!LeagueCheck.IsChecked() && !FriendCheck.IsChecked())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_MAIL_ERRO_RECEIVE"),
                    DlgTipMan.MessageType.ERROR);
                return;
            }
            if (!LeagueCheck.IsChecked() && FriendCheck.IsChecked())
            {
                recFlag = 1;
            }
            if (LeagueCheck.IsChecked() && !FriendCheck.IsChecked())
            {
                recFlag = 2;
            }
        }
        // Day offset first, then hour and minute are moved by their difference from the current
        // value. Example: base 14:37, day index 2, hour 9, minute 5 gives base+2 days at 14:37,
        // then AddHours(9-14) gives 09:37, then AddMinutes(5-37) gives 09:05. Without
        // DayScrollView the start is the default DateTime.
        DateTime inputDateTime = new DateTime();
        if (DayScrollView != null)
        {
            inputDateTime = mBaseDate.AddDays(DayScrollView.CurSelectlIndex);
        }
        if (HourScrollView != null)
        {
            inputDateTime = inputDateTime.AddHours(HourScrollView.CurSelectlIndex - inputDateTime.Hour);
        }
        if (MinuteScrollView != null)
        {
            inputDateTime = inputDateTime.AddMinutes(MinuteScrollView.CurSelectlIndex - inputDateTime.Minute);
        }
        string mailInfo = string.Empty;
        if (InputLabel != null)
        {
            mailInfo = InputLabel.value;
        }
   
        string wedding_time = string.Format(UEGlobal.GetString("STRING_FORMAT_DATA"),
            inputDateTime.Year, inputDateTime.Month, inputDateTime.Day,
            inputDateTime.Hour, inputDateTime.Minute);
        string fixMailInfo = string.Format(UEGlobal.GetString("MARRY_INVITE"),
            mailInfo, mHostMarry.CoupleInfo.wife_name.getString("UNICODE"),
            mHostMarry.CoupleInfo.husband_name.getString("UNICODE"),
            wedding_time);
        // DateTime subtraction ignores Kind, so the local wall-clock time chosen on the wheels is
        // counted as if it were UTC when converted to seconds since the Unix epoch.
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan toNow = inputDateTime - dt;
        long mailTime = (long)toNow.TotalSeconds;
        // The wedding index is sent as a decimal string in owner_info.
        string owner_info = mHostMarry.CoupleInfo.wedding_index.ToString();
        UEC2SCmd.SendInvitation(recFlag, firstSend, mHostMarry.CoupleInfo.wedding_index,
            mailTime, owner_info, fixMailInfo);
        // The inputs are locked as soon as the request is issued; nothing here waits for a server
        // reply.
        ShowSendCover(true);
    }

    /// <summary>
    /// Handler for NextBtn: switches the parent dialog to the EngagedOpen tab.
    /// </summary>
    private void OnCancelClick()
    {
        DlgMarriageInfoEngagedMain mainCtrl = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedMain>();
        if (mainCtrl != null)
        {
            mainCtrl.TabSelect(DlgMarriageInfoEngagedMain.ENGAGED_MAIN_CHILD.EngagedOpen);
        }
    }

    private void OnPreClick()
    {
        DlgMarriageInfoEngagedMain mainCtrl = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedMain>();
        if (mainCtrl != null)
        {
            mainCtrl.TabSelect(DlgMarriageInfoEngagedMain.ENGAGED_MAIN_CHILD.EngagedDress);
        }
    }

    /// <summary>
    /// Unlocks editing for a new invitation: the base goes back to server now, the wheels are
    /// rebuilt and the default text is restored. Any charge happens later through OnSendClick.
    /// </summary>
    private void OnReSendClick()
    {
        mBaseDate = UEGlobal.GetGame().GetServLocalTime();
        SetWeddingDay();
        ShowSendCover(false);
        if (InputLabel != null && InputLabel != null)
        {
            InputLabel.value = GetDefaultMailContent();
        }
    }

    /// <summary>
    /// Looks up the invitation text by the text ID of wedding 0 or 1, which needs the weddings
    /// array to hold that element. Any other index, or missing data, gives a single space.
    /// </summary>
    private string GetDefaultMailContent()
    {
        if (mHostMarry != null && mConfig != null)
        {
            if (mHostMarry.CoupleInfo.wedding_index == 0)
            {
                return UEGlobal.GetDataMan().GetTextByID((uint)mConfig.weddings[0].invitation_str);
            }
            else if (mHostMarry.CoupleInfo.wedding_index == 1)
            {
                return UEGlobal.GetDataMan().GetTextByID((uint)mConfig.weddings[1].invitation_str);
            }
        }
        return " ";
    }
}
