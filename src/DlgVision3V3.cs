/*
 * Drives the 3v3 blood arena panel, covering registering or cancelling, a reward list per section,
 * and wiping ("swap") sections already passed. Two bit masks from UEBloodArenaMan carry the
 * progress: bit i of GetPassData marks section i as ever passed, and the same bit of
 * GetPassDataToday marks it as done today. UpdateSectoinInformation recomputes the swap button,
 * its cost and the reward and section views from those masks. A wipe moves through three states.
 * SwapSureCallBack snapshots today's mask and sets isWaitingSwapResult, the next
 * UpdateSectoinInformation call switches to isDoingAni, and Tick then reveals sections one at a
 * time and clears isDoingAni at the last one.
 */
using UnityEngine;

public class DlgVision3V3 : DlgPanel
{
    private const float period = 0.5f;

    public UILabel swapCashLabel;

    public DlgButton cancelButton;

    public DlgButton registerButton;

    public DlgButton swapButton;

    public UILabel swapButton_Label;

    public DlgButton bloodTipButton;

    public UILabel sectionLabel;

    public GameObject[] sections;

    public DlgScrollView rewardScroll;

    private BLOOD_ARENA_CONFIG _config;

    /// <summary>
    /// Set by UpdateSwapButton to true when some section below maxBitPosition is not yet done
    /// today; OnSwapButtonClickCallBack refuses the wipe without it.
    /// </summary>
    private bool isCanSwap;

    /// <summary>
    /// Today's mask as it was when the wipe was confirmed; Tick ORs in each section it reveals, so
    /// the field tracks what the animation has shown.
    /// </summary>
    private long prePassDataToday = 0L;

    private bool isDoingAni = false;

    private bool isWaitingSwapResult = false;

    /// <summary>
    /// One past the highest passed section within section_num, i.e. the number of sections a wipe
    /// can cover; it is set by UpdateSwapButton and bounds both the swap check and the animation.
    /// </summary>
    private int maxBitPosition;

    /// <summary>
    /// Seconds accumulated toward the next reveal step in Tick.
    /// </summary>
    private float timeconut;

    /// <summary>
    /// Bind cash a wipe costs, summed by UpdateBindCashForSwap and read by CheckBindCashForSwap.
    /// </summary>
    private long cashNeed;

    /// <summary>
    /// Loads the arena config on first use and keeps it; later reads return the cached instance
    /// without reloading.
    /// </summary>
    private BLOOD_ARENA_CONFIG config
    {
        get
        {
            if (this._config == null)
            {
                this._config = UEBloodArenaMan.GetBloodArenaConfig();
            }
            return this._config;
        }
    }

    public override void OnInit()
    {
        base.OnInit();
        if (this.bloodTipButton != null)
        {
            this.bloodTipButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnBloodTipButtonClickCallBack));
            this.bloodTipButton.gameObject.SetActive(true);
        }
        if (this.swapButton != null)
        {
            this.swapButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnSwapButtonClickCallBack));
            this.swapButton.gameObject.SetActive(true);
        }
        if (this.swapButton_Label != null)
        {
            this.swapButton_Label.text = UEGlobal.GetString("BLOOD_CAN_SWAP");
        }
        // Register state is refreshed before the reward list is built, and OnShow repeats the
        // refresh each time the panel shows.
        ReFreshRegisterState();
        this.InitReward();
    }

    private void ReFreshRegisterState()
    {
        UEBloodArenaMan bloodArenaMan = UEGlobal.GetBloodArenaMan();
        bool active = false;
        if (bloodArenaMan != null)
        {
            // Only the UnRegister state shows the register button; any other state, or a missing
            // manager, shows cancel instead. The click callbacks are reassigned on every refresh.
            active = (bloodArenaMan.GetArenaState() == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
        }
        if (this.registerButton != null)
        {
            this.registerButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnRegisterButtonClickCallback));
            this.registerButton.gameObject.SetActive(active);
        }
        if (this.cancelButton != null)
        {
            this.cancelButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnCancelButtonClickCallback));
            this.cancelButton.gameObject.SetActive(!active);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Clears any wipe left half-done so that the section views are rebuilt from the masks
        // instead of animating.
        this.isDoingAni = false;
        this.isWaitingSwapResult = false;
        ReFreshRegisterState();
        UpdateSectoinInformation();
    }

    public void InitReward()
    {
        if (this.rewardScroll != null && this.config != null && this.config.section_infos != null)
        {
            // One cell per section; a negative section_num falls back to one cell, and zero gives
            // an empty list.
            int init = 1;
            if (this.config.section_num >= 0)
            {
                init = this.config.section_num;
            }
            this.rewardScroll.Init(init, new DlgGridViewBase.DelegateCellEvent(this.OnCreateCell), null);
            this.rewardScroll.UpdateView(-1);
        }
    }

    private void UpdateSwapButton()
    {
        long passData = UEBloodArenaMan.GetPassData();
        long passDataToday = UEBloodArenaMan.GetPassDataToday();
        BLOOD_ARENA_CONFIG bloodArenaConfig = UEBloodArenaMan.GetBloodArenaConfig();
        if (bloodArenaConfig == null)
        {
            return;
        }
        // CheckVIPLevelForSwap also hides the swap button when the VIP level disallows wiping, and
        // nothing below runs in that case.
        if (!this.CheckVIPLevelForSwap())
        {
            return;
        }
        this.UpdateBindCashForSwap();
        // If nothing was ever passed there is nothing to wipe, so the button is greyed.
        if (passData == 0L)
        {
            if (this.swapButton != null)
            {
                this.swapButton.SetGray(true);
            }
        }
        else
        {
            this.isCanSwap = false;
            // E.g. passData 0b1011 gives maxBitPosition 4; with passDataToday 0b0011, bit 2 is
            // clear, so isCanSwap becomes true.
            for (int i = 0; i < bloodArenaConfig.section_num; i++)
            {
                int bit = 1 << i;
                if ((long)bit != 0L && (passData & (long)bit) != 0L)
                {
                    this.maxBitPosition = i + 1;
                }
            }
            for (int j = 0; j < this.maxBitPosition; j++)
            {
                int bit = 1 << j;
                if ((passDataToday & (long)bit) == 0L)
                {
                    this.isCanSwap = true;
                    break;
                }
            }
            if (!this.isCanSwap && this.swapButton != null)
            {
                this.swapButton.SetGray(true);
            }
        }
    }

    private void UpdateReward()
    {
        long passDataToday = UEBloodArenaMan.GetPassDataToday();
        System.Collections.Generic.List<DlgGridCell> list = null;
        if (this.rewardScroll != null)
        {
            list = this.rewardScroll.GetCellList();
        }
        if (list != null)
        {
            // Each reward cell is marked by bit i of today's mask; indices beyond the cell list
            // and null cells are skipped.
            for (int i = 0; i < this.config.section_num; i++)
            {
                if (i < list.Count && list[i] != null)
                {
                    int key = 1 << i;
                    if ((long)key != 0L)
                    {
                        if ((passDataToday & (long)key) == 0L)
                        {
                            DlgVisionRewardCell rewardCell = list[i] as DlgVisionRewardCell;
                            if (rewardCell != null)
                            {
                                rewardCell.SetIsHostGetAward(false);
                            }
                        }
                        else
                        {
                            DlgVisionRewardCell rewardCell2 = list[i] as DlgVisionRewardCell;
                            if (rewardCell2 != null)
                            {
                                rewardCell2.SetIsHostGetAward(true);
                            }
                        }
                    }
                }
            }
        }
    }

    public void UpdateSectoinInformation()
    {
        this.UpdateSwapButton();
        this.UpdateReward();
        long passDataToday = UEBloodArenaMan.GetPassDataToday();
        long key = 0L;
        BLOOD_ARENA_CONFIG bloodArenaConfig = UEBloodArenaMan.GetBloodArenaConfig();
        if (bloodArenaConfig == null)
        {
            return;
        }
        int section_num = bloodArenaConfig.section_num;
        // Outside a wipe the section objects mirror today's mask directly, so section i is active
        // exactly when bit i is set.
        if (!this.isWaitingSwapResult && !this.isDoingAni)
        {
            if (this.sections != null)
            {
                for (int i = 0; i < this.sections.Length; i++)
                {
                    if (this.sections[i] != null)
                    {
                        key = 1 << i;
                        if ((long)key != 0L && (passDataToday & (long)key) != 0L)
                        {
                            this.sections[i].SetActive(true);
                        }
                        else
                        {
                            this.sections[i].SetActive(false);
                        }
                    }
                }
            }
            long passData = UEBloodArenaMan.GetPassData();
            int passedSection = 0;
            // passedSection ends as one past the highest passed bit, clamped to section_num; e.g.
            // passData 0b0101 gives 3.
            for (int j = 0; j < section_num; j++)
            {
                key = 1 << j;
                if ((long)key != 0L && (passData & (long)key) != 0L)
                {
                    passedSection = j + 1;
                    if (passedSection >= section_num)
                    {
                        passedSection = section_num;
                    }
                }
            }
            if (passedSection == 0)
            {
                if (this.sectionLabel != null)
                {
                    this.sectionLabel.text = string.Format(UEGlobal.GetString("BLOOD_SECTIONINFO"), passedSection);
                }
            }
            else if (this.sectionLabel != null)
            {
                this.sectionLabel.text = string.Format(UEGlobal.GetString("BLOOD_SECTIONINFO"), passedSection);
            }
        }
        else if (!this.isDoingAni)
        {
            this.isDoingAni = true;
            this.isWaitingSwapResult = false;
        }
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        if (cell == null)
        {
            return;
        }
        DlgVisionRewardCell component = cell.gameObject.GetComponent<DlgVisionRewardCell>();
        if (component == null)
        {
            return;
        }
        component.OnInit();
        if (this.config != null && this.config.section_infos != null)
        {
            System.Collections.Generic.List<BLOOD_ARENA_SECTION_CONFIG.award_infos> list = new System.Collections.Generic.List<BLOOD_ARENA_SECTION_CONFIG.award_infos>();
            // Only indices inside section_infos get rewards; the first award_num entries of that
            // section's awards are passed along with the cell index.
            if (index >= 0 && index < this.config.section_infos.Length)
            {
                UEBloodArenaMan bloodArenaMan = UEGlobal.GetBloodArenaMan();
                if (bloodArenaMan != null)
                {
                    BLOOD_ARENA_SECTION_CONFIG bloodArenaSectionConfig = bloodArenaMan.GetBloodArenaSectionConfig(index);
                    if (bloodArenaSectionConfig != null && bloodArenaSectionConfig.awards != null)
                    {
                        for (int i = 0; i < bloodArenaSectionConfig.award_num; i++)
                        {
                            list.Add(bloodArenaSectionConfig.awards[i]);
                        }
                        component.SetReward(list, index);
                    }
                }
            }
        }
    }

    private void OnRegisterButtonClickCallback()
    {
        UEBloodArenaMan bloodArenaMan = UEGlobal.GetBloodArenaMan();
        // Registration needs the UnRegister state and the manager's own check to pass; the buttons
        // are swapped at once, without waiting for a reply.
        if (bloodArenaMan != null && bloodArenaMan.GetArenaState() == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister && bloodArenaMan.CheckCanRegister())
        {
            bloodArenaMan.BloodArenaRegister();
            if (this.registerButton != null)
            {
                this.registerButton.gameObject.SetActive(false);
            }
            if (this.cancelButton != null)
            {
                this.cancelButton.gameObject.SetActive(true);
            }
        }
    }

    private void OnCancelButtonClickCallback()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("BLOOD_CANCEL"), UEGlobal.GetString("BLOOD_WAR"), new DlgMsgBox.DelegateMsgBox(this.CancelBloodArena), null, null, null, false, false, false);
    }

    private void CancelBloodArena(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Only OK cancels, after which the buttons flip back to show register.
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEBloodArenaMan bloodArenaMan = UEGlobal.GetBloodArenaMan();
            if (bloodArenaMan != null)
            {
                bloodArenaMan.BloodArenaCancel();
                if (this.registerButton != null)
                {
                    this.registerButton.gameObject.SetActive(true);
                }
                if (this.cancelButton != null)
                {
                    this.cancelButton.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnBloodTipButtonClickCallBack()
    {
        UIManager uIMan = UEGlobal.GetUIMan();
        if (uIMan != null)
        {
            DlgVision3V3Explain dialog = uIMan.GetDialog<DlgVision3V3Explain>();
            if (dialog != null)
            {
                // Toggles an existing explain dialog; the dialog is opened only when none exists
                // yet.
                if (!dialog.IsShow())
                {
                    dialog.Show();
                }
                else
                {
                    dialog.Close();
                }
            }
            else
            {
                uIMan.OpenDialog<DlgVision3V3Explain>(false);
            }
        }
    }

    private void OnSwapButtonClickCallBack()
    {
        if (!this.isCanSwap)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOW_CANNOT_SWAP"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        // While a wipe is pending or animating, further clicks are ignored; otherwise the dungeon
        // checks must pass before the cost confirmation appears.
        if (!this.isWaitingSwapResult && !this.isDoingAni)
        {
            bool flag = this.CheckSwapOpenTime();
            if (!flag)
            {
                return;
            }
            this.CheckBindCashForSwap(true);
        }
    }

    private bool CheckVIPLevelForSwap()
    {
        VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
        if (vipConfig == null)
        {
            return false;
        }
        if (vipConfig.level_conf == null)
        {
            return false;
        }
        int hostVipLevel = UEGlobal.GetHostVipLevel();
        // The host VIP level indexes level_conf directly; a level past the table or a zero
        // wipeout_blood hides the swap button and returns false, otherwise the button is shown.
        if (hostVipLevel < vipConfig.level_conf.Length)
        {
            if (vipConfig.level_conf[hostVipLevel].wipeout_blood == 0)
            {
                if (this.swapButton != null)
                {
                    this.swapButton.gameObject.SetActive(false);
                }
                return false;
            }
            if (this.swapButton != null)
            {
                this.swapButton.gameObject.SetActive(true);
            }
            return true;
        }
        else
        {
            if (this.swapButton != null)
            {
                this.swapButton.gameObject.SetActive(false);
            }
            return false;
        }
    }

    private bool CheckSwapOpenTime()
    {
        UEDungeon dungeon = UEGlobal.GetDungeon();
        DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig(UEBloodArenaMan.BLOOD_INSTANCE_ID);
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (dungeon != null && dungeonConfig != null && hostPlayer != null)
        {
            // All three dungeon checks must pass; they are evaluated in order and evaluation stops
            // at the first failure.
            return dungeon.CheckDungeonOpen(dungeonConfig, true) && dungeon.CheckDungeonInOpenTime(dungeonConfig, true) && dungeon.CheckDungeonLv(dungeonConfig, true);
        }
        return false;
    }

    private bool CheckBindCashForSwap(bool isShowNotify = true)
    {
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            return false;
        }
        long lackCash = 0L;
        // CheckCash must report enough for cashNeed, otherwise the wipe stops here with an
        // optional notice.
        if (!hostTreasure.CheckCash(this.cashNeed, ref lackCash, true, false))
        {
            if (isShowNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_SWAP_CASH_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        // When bind cash alone falls short, the box shows the bind cash used and the remainder;
        // e.g. cashNeed 300 with BindCash 120 shows 120 and 180. Both boxes lead to
        // SwapSureCallBack, and true is returned whenever a box is shown.
        if (!hostTreasure.CheckBindCash(this.cashNeed))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("BLOOD_SWAP_BINDCASH_AND_CASH"), hostTreasure.BindCash, this.cashNeed - hostTreasure.BindCash), string.Empty, new DlgMsgBox.DelegateMsgBox(this.SwapSureCallBack), null, null, null, false, false, false);
            return true;
        }
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("BLOOD_SWAP_BINDCASH"), this.cashNeed), string.Empty, new DlgMsgBox.DelegateMsgBox(this.SwapSureCallBack), null, null, null, false, false, false);
        return true;
    }

    private void SwapSureCallBack(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // The snapshot is taken before the request is sent, so Tick can tell which sections
            // the wipe adds.
            this.prePassDataToday = UEBloodArenaMan.GetPassDataToday();
            this.isWaitingSwapResult = true;
            UEC2SCmd.BloodArenaWipe();
        }
    }

    private void UpdateBindCashForSwap()
    {
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            return;
        }
        if (this.config == null)
        {
            return;
        }
        if (this.config.section_num < 0)
        {
            return;
        }
        // The cost is reset first, so a missing section config below returns with a partial sum
        // and the label unchanged.
        this.cashNeed = 0L;
        long passDataToday = UEBloodArenaMan.GetPassDataToday();
        long passData = UEBloodArenaMan.GetPassData();
        int passedSection = 0;
        for (int i = 0; i < this.config.section_num; i++)
        {
            int key = 1 << i;
            if ((long)key != 0L && (passData & (long)key) != 0L)
            {
                passedSection = i + 1;
            }
        }
        // Only sections below the highest passed one that are not done today are charged; e.g.
        // passData 0b0111, passDataToday 0b0001 and costs 10, 20, 30 give 20 + 30 = 50.
        for (int j = 0; j < passedSection; j++)
        {
            int key = 1 << j;
            if ((long)key != 0L && (passDataToday & (long)key) == 0L)
            {
                BLOOD_ARENA_SECTION_CONFIG bloodArenaSectionConfig = UEGlobal.GetBloodArenaMan().GetBloodArenaSectionConfig(j);
                if (bloodArenaSectionConfig == null)
                {
                    return;
                }
                this.cashNeed += bloodArenaSectionConfig.wipeout_cost_bindcash;
            }
        }
        // Totals that are not positive are shown as 0.
        if (this.cashNeed <= 0L)
        {
            if (this.swapCashLabel != null)
            {
                this.swapCashLabel.text = 0.ToString();
            }
        }
        else if (this.swapCashLabel != null)
        {
            this.swapCashLabel.text = this.cashNeed.ToString();
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (this.isDoingAni)
        {
            this.timeconut += Time.deltaTime;
            // One section is revealed per 0.5 seconds of accumulated frame time.
            if (this.timeconut >= 0.5f)
            {
                this.timeconut = 0f;
                // A section counts as already shown only when both the snapshot and the live mask
                // have its bit, so progress past section i needs the live mask to include bit i.
                long passedMask = this.prePassDataToday & UEBloodArenaMan.GetPassDataToday();
                // Reveals the lowest unshown section below maxBitPosition, then stops for this
                // step; reaching index maxBitPosition - 1, whether shown now or before, ends the
                // animation. E.g. with snapshot 0b001, maxBitPosition 3 and live mask 0b111,
                // section 1 is revealed at the first step and section 2 at the second, and then
                // the animation ends.
                for (int i = 0; i < this.maxBitPosition; i++)
                {
                    int key = 1 << i;
                    if ((long)key != 0L)
                    {
                        if ((passedMask & (long)key) == 0L)
                        {
                            if (this.sections != null && this.sections.Length > i && this.sections[i] != null)
                            {
                                this.sections[i].gameObject.SetActive(true);
                                this.prePassDataToday |= (long)key;
                                if (i == this.maxBitPosition - 1)
                                {
                                    this.isDoingAni = false;
                                }
                                break;
                            }
                        }
                        else if (i == this.maxBitPosition - 1)
                        {
                            this.isDoingAni = false;
                        }
                    }
                }
            }
        }
    }
}
