/*
 * A grid cell for one dungeon row. Init stores the row data, clears the last sweep text and runs
 * UpdateUI. UpdateUI fills the labels from the global dungeon object's daily counter and star
 * record, shows only the buttons that apply, and ends in RefreshTeamRegisterInfo for the team
 * sign-up state. The click handlers re-read the row and send the enter, sign-up, cancel or reset
 * request. ResultOfWipeout writes the sweep's experience and money, then redraws. A row may carry
 * a single-player id, a team id or both; where one id must stand for the row, the single id is
 * preferred.
 */
using UnityEngine;

/// <summary>
/// One dungeon of the dungeon list: its name, today's runs, stars, and buttons to enter alone,
/// sign up for a team run (or cancel it) and reset today's runs.
/// </summary>
public class DlgDungeonCell : DlgGridCell
{
    public UILabel _nameLabel;
    public UILabel _counterLabel;
    public UILabel _starLabel;
    public UILabel _wipeoutLabel;
    public DlgButton _singleBtn;
    public DlgButton _teamBtn;
    public DlgButton _cancelTeamBtn;
    public DlgButton _resetBtn;
    public GameObject _registerTip;

    /// <summary>
    /// The row shown. It is null until Init, and while it is null every method either returns early
    /// or shows nothing.
    /// </summary>
    private UIDataDungeon mData;

    /// <summary>
    /// Wires the four buttons once. Each button is optional in the prefab, so a missing one is
    /// skipped.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        if (_singleBtn != null)
            _singleBtn.SetOnClickCallback(OnSingleClick);
        if (_teamBtn != null)
            _teamBtn.SetOnClickCallback(OnTeamClick);
        if (_cancelTeamBtn != null)
            _cancelTeamBtn.SetOnClickCallback(OnCancelTeamClick);
        if (_resetBtn != null)
            _resetBtn.SetOnClickCallback(OnResetClick);
    }

    public void Init(UIDataDungeon data)
    {
        mData = data;
        if (_wipeoutLabel != null)
            _wipeoutLabel.text = string.Empty;
        UpdateUI();
    }

    /// <summary>
    /// True when tid matches either of the row's ids, so a result for the solo or the team variant
    /// finds the same cell. Always false before Init.
    /// </summary>
    public bool IsDungeon(uint tid)
    {
        return mData != null && (mData.sp_id == (int)tid || mData.mp_id == (int)tid);
    }

    public void UpdateUI()
    {
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (mData == null || dungeon == null)
        {
            return;
        }
        if (_nameLabel != null)
            _nameLabel.text = mData.name;
        // Counter and stars are kept per id. With sp_id 0 and mp_id 301 the team id 301 is used;
        // with any positive sp_id the single id is used.
        uint id = (uint)(mData.sp_id > 0 ? mData.sp_id : mData.mp_id);
        UEDungeon.DungeonCounter counter = dungeon.GetDailyCounter(id);
        if (_counterLabel != null && counter != null)
            _counterLabel.text = UIUtility.GetProgressText(counter.dailyMaxCounter - counter.dailyCounter, counter.dailyMaxCounter);
        if (_starLabel != null)
            _starLabel.text = dungeon.GetStarByInstanceID((int)id).ToString();
        if (_singleBtn != null)
            _singleBtn.Show(mData.sp_id > 0);
        if (_resetBtn != null)
            _resetBtn.Show(counter != null && counter.dailyMaxCounter > 0 && counter.dailyCounter >= counter.dailyMaxCounter);
        RefreshTeamRegisterInfo();
    }

    // Shows whether the host is signed up for the team run
    public void RefreshTeamRegisterInfo()
    {
        UETeamDungeonMan teamMan = UEGlobal.GetTeamDungeonMan();
        // Registered needs a team id and the team manager listing it as signed up for a team
        // instance. The sign-up button and the cancel button with its tip then show exactly one of
        // the two states.
        bool registered = mData != null && mData.mp_id > 0 && teamMan != null
            && teamMan.IsRegisteDungeon(mData.mp_id, UETeamPlatformBaseMan.ClientPlatformType.TEAM_INSTANCE);
        if (_teamBtn != null)
            _teamBtn.Show(mData != null && mData.mp_id > 0 && !registered);
        if (_cancelTeamBtn != null)
            _cancelTeamBtn.Show(registered);
        if (_registerTip != null)
            _registerTip.SetActive(registered);
    }

    private void OnSingleClick()
    {
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (mData == null || dungeon == null || mData.sp_id <= 0)
        {
            return;
        }
        // Entering is refused with an error notice while the host is already inside an instance.
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_ENTER_NEW_DUNGEON"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // The checks run in order and stop at the first failure. No creation request is sent
        // unless open state, enter state, vital and ticket all pass.
        if (!dungeon.CheckDungeonOpen(mData.sp_id, true) || !dungeon.CheckDungeonEnterState(mData.sp_id, true)
            || !dungeon.CheckDungeonVital((uint)mData.sp_id, true) || !dungeon.CheckDungeonTicket((uint)mData.sp_id, true))
        {
            return;
        }
        UEC2SCmd.CmdCreateInstance((uint)mData.sp_id);
    }

    private void OnTeamClick()
    {
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (mData == null || dungeon == null || mData.mp_id <= 0)
        {
            return;
        }
        // The team sign-up checks only open state and vital, not the enter state and ticket that
        // the solo path also checks.
        if (!dungeon.CheckDungeonOpen(mData.mp_id, true) || !dungeon.CheckDungeonVital((uint)mData.mp_id, true))
        {
            return;
        }
        UEC2SDlv.TeamPlatformRegister((uint)mData.mp_id, UETeamPlatformBaseMan.PlatformType.TEAM_INSTANCE, 0);
    }

    private void OnCancelTeamClick()
    {
        UETeamDungeonMan teamMan = UEGlobal.GetTeamDungeonMan();
        if (mData != null && teamMan != null)
        {
            teamMan.DoRegisterCancel((uint)mData.mp_id);
        }
    }

    private void OnResetClick()
    {
        UETeamDungeonMan teamMan = UEGlobal.GetTeamDungeonMan();
        if (mData == null || teamMan == null)
        {
            return;
        }
        uint id = (uint)(mData.sp_id > 0 ? mData.sp_id : mData.mp_id);
        // Asks for confirmation first. The team manager's CallbackReset receives the chosen id,
        // which is the single id whenever the row has one.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("DUNGEON_RESET_ASK"), string.Empty, teamMan.CallbackReset, id);
    }

    // The sweep's awards
    public void ResultOfWipeout(UEGSS2CInstanceWipeoutRe cmd)
    {
        if (cmd == null || cmd.result == null)
        {
            return;
        }
        // Each total adds the battle part and the evaluate part, e.g. battle_exp 100 plus
        // evaluate_exp 20 gives 120.
        int exp = cmd.result.battle_exp + cmd.result.evaluate_exp;
        int money = cmd.result.battle_money + cmd.result.evaluate_money;
        if (_wipeoutLabel != null)
        {
            _wipeoutLabel.text = string.Format(UEGlobal.GetString("DUNGEON_WIPEOUT_RESULT"), exp, money);
        }
        // Redraws the counter, stars and buttons after the sweep result.
        UpdateUI();
    }
}
