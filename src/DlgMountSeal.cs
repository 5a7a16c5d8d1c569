/*
 * Shows the player's mounts in a left list and the selected mount's three equipment slots on the
 * right, where the player can upgrade the equipment in a slot, open the empower dialog or open the
 * mount lottery. OnInit fetches the host mount, mount manager and seal manager from UEGlobal and
 * returns early if any is null, so most handlers check the same three again. Tick runs every
 * frame: a 500 ms counter refreshes the power label and the lottery red point, and upgrade effect
 * infos queued on the seal manager are taken one at a time, guarded by
 * PlayingMountEquipUpgradeEffect, which timed coroutines clear. Selection state is mCurSelMountID
 * plus mSlot: picking a mount rebuilds the slot grid, and picking a slot updates the upgrade
 * button and may open DlgMountEquipSelect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DlgMountSeal : DlgPanel
{
    public DlgScrollView LeftScrollView;
    public DlgGridView MountEquipSlotGridView;
    public GameObject UpgradeFull;
    public DlgButton UpgradeBtn;
    public UILabel UpgradeCostLabel;
    public UILabel TitleLabel;
    public GameObject EmpowerNode;
    public DlgButton ButtonLottery;
    public DlgButton EmPowerBtn;
    public UILabel MyPowerLabel;
    public UISprite CrystalSprite;
    public Transform EffectNode;
    public Transform EffectNodeForver;

    private UEHostMount mMount;
    private UEMountMan mountMan;
    private UEMountSealMan sealMan;
    /// <summary>
    /// Paces RefreshNormal; it is created only after the three managers were found, so if OnInit
    /// returned early, Tick skips the periodic refresh.
    /// </summary>
    private UECounter mCounter;
    /// <summary>
    /// Mount ID of the last selected left-list row; slot cells, the upgrade request and unloading
    /// all read it.
    /// </summary>
    private int mCurSelMountID;
    /// <summary>
    /// Slot index chosen in the right grid, set only by OnSelectMountEquipSlotCell and always used
    /// together with mCurSelMountID.
    /// </summary>
    private int mSlot;
    /// <summary>
    /// While true, Tick takes no further upgrade effect from the queue; the finish coroutines reset
    /// it after their delays.
    /// </summary>
    private bool PlayingMountEquipUpgradeEffect;

    public string UpgradeEffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    public string ChongNengEffectPath = "Effect&UI&Prefabs&UI_ChongNeng";
    /// <summary>
    /// Seconds before the end of PlayEMEffectAllTime at which the slot's own effect starts; with
    /// the defaults 2 and 0.5 the slot effect fires 1.5 s after the panel effect.
    /// </summary>
    public float PlayEffectSlot = 0.5f;
    /// <summary>
    /// Delay after the empower effect starts before the upgrade button state is recomputed and the
    /// busy flag is cleared.
    /// </summary>
    public float PlayEMEffectTime = 2;
    public float PlayEMEffectAllTime = 2;
    public string ChongNengEffectForverPath = "Effect&UI&Prefabs&UI_chongnengshuijing";
    public DlgMountSeal()
    {
    }

    public override void OnInit()
    {
        base.OnInit();

        mMount = (UEHostMount)UEGlobal.GetHostMount();
        mountMan = (UEMountMan)UEGlobal.GetMountMan();
        sealMan = (UEMountSealMan)UEGlobal.GetMountSealMan();
        if (mMount == null||sealMan==null||mountMan==null)
        {
            return;
        }


        mCounter = new UECounter();
        // Tick feeds this counter elapsed milliseconds, so a period of 500 paces RefreshNormal at
        // about half-second steps.
        mCounter.period = 500u;


        // Refreshing and sorting happen before the list is sized, because OnCreateScrollCell
        // indexes mountMan.cellData by row, so this order decides which mount each row shows.
        mountMan.DataRefresh();
        mountMan.SortCellDataForSeal();

        // The row count comes from the host mount's ID list while rows read mountMan.cellData, so
        // both must hold the same number of entries.
        int count = mMount.GetAllMountIDs().Count;
        int firstCanDo = sealMan.GetFirstCanDo();
        if (LeftScrollView != null)
        {
            LeftScrollView.Init(count, new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell), new DlgGridViewBase.DelegateCellEvent(this.OnSelectCell));
            // The row from GetFirstCanDo is passed to UpdateView as the initial row of the list.
            LeftScrollView.UpdateView(firstCanDo);
        }
        if (UpgradeBtn != null)
        {
            UpgradeBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(UpgradeBtnOnclick));
            // Starts disabled; SetUpgradeBtnState enables it once a slot holding equipment is
            // selected.
            UpgradeBtn.SetEnable(false, true);
        }
        if(EmPowerBtn!=null)
        {
            EmPowerBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(EmPowerBtnOnclick));
        }
        if (ButtonLottery != null)
        {
            ButtonLottery.SetOnClickCallback(new DlgButton.ButtonDelegate(OnButtonLotteryClick));
        }
        InitView();
    }

    public override void OnShow()
    {
        base.OnShow();
        // Each show resets the right pane to its empty state; mCurSelMountID and mSlot keep their
        // old values.
        this.InitView();
    }

 

    /// <summary>
    /// Opens the lottery on its mount tab only when the host's level is at least
    /// mount_equip_unlock_level; otherwise it shows the localized error with that level filled in.
    /// Nothing happens if the config is missing.
    /// </summary>
    public void OnButtonLotteryClick()
    {
        SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
        if (specialIDConfig != null)
        {
            if (specialIDConfig.mount_equip_unlock_level <= UEGlobal.GetHostPlayerLevel())
            {
                DlgLottery dlgLottery = UEGlobal.GetUIMan().OpenDialog<DlgLottery>(false);
                if (dlgLottery != null)
                {
                    dlgLottery.ShowLotteryType(DlgLottery.SHOW_LOTTERY_TYPE.MOUNT);
                }
            }
            else
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_EQUIP_CANNOT_UNLOCK_LEVEL"), specialIDConfig.mount_equip_unlock_level), DlgTipMan.MessageType.ERROR, false);
            }
        }
    }

    /// <summary>
    /// Grays the crystal when MountequipPower is 0 and adds the looping effect only while power is
    /// above 0. Old children are destroyed first, so the repeated calls from InitView don't stack
    /// effects.
    /// </summary>
    public void InitEmpowerForver()
    {
        if (EffectNodeForver!=null&&CrystalSprite!=null)
        {
            CrystalSprite.SetGray(mMount.MountequipPower == 0);
            UEMonoTools.DestroyAllChildren(EffectNodeForver.gameObject, false);
            if (mMount.MountequipPower>0)
            {
                global::UEGlobal.AddUIEffect(ChongNengEffectForverPath, EffectNodeForver, null, null);
            }
        }
    }
    /// <summary>
    /// Started from Tick when the seal manager sets NeedPlayEmpowerEffect; clearing the flag first
    /// keeps the next frame from starting it again. The upgrade button stays disabled until
    /// PlayEffectEMFinish runs after PlayEMEffectTime seconds.
    /// </summary>
    public void PlayEmpowerEffect()
    {
        if (mMount != null && sealMan != null && mountMan != null)
        {
            sealMan.NeedPlayEmpowerEffect =false;
            if(UpgradeBtn!=null)
            {
                UpgradeBtn.SetEnable(false,true);
            }
            global::UEGlobal.AddUIEffect(ChongNengEffectPath, EffectNode, null, null);
        }

        this.StartCoroutine(PlayEffectEMFinish());
    }

    private IEnumerator PlayEffectEMFinish()
    {
        yield return new WaitForSeconds(this.PlayEMEffectTime);
        this.SetUpgradeBtnState();
        // Also clears the upgrade busy flag, so an upgrade effect waiting in the queue can start
        // on the next frame.
        PlayingMountEquipUpgradeEffect = false;
    }
    /// <summary>
    /// Plays the panel-wide upgrade effect, then starts two coroutines that run side by side: the
    /// slot effect at PlayEMEffectAllTime minus PlayEffectSlot seconds, and the finish at
    /// PlayEMEffectAllTime.
    /// </summary>
    public void PlayMountEquipEffect()
    {
        if (mMount != null && sealMan != null && mountMan != null)
        {
            // This also clears any pending empower request, so an empower flag that was set before
            // this point does not play its own effect.
            sealMan.NeedPlayEmpowerEffect = false;
            if (UpgradeBtn != null)
            {
                UpgradeBtn.SetEnable(false, true);
            }
            global::UEGlobal.AddUIEffect(UpgradeEffectPath, EffectNode, null, null);
        }

        this.StartCoroutine(PlaySlotEffect());
        this.StartCoroutine(PlayEffectAllFinish());
    }

    private IEnumerator PlaySlotEffect()
    {
        yield return new WaitForSeconds(this.PlayEMEffectAllTime - this.PlayEffectSlot);
        if (mMount == null || sealMan == null || mountMan == null)
        {
            yield break;
        }
        // The selected mount may change during the wait; the slot effect plays only if effectInfo
        // still names the mount on screen.
        if (this.sealMan.effectInfo.mountId == this.mCurSelMountID)
        {
            // slotIndex addresses the right grid directly, one cell per slot.
            DlgGridCell cell = this.MountEquipSlotGridView.GetCell(this.sealMan.effectInfo.slotIndex);
            DlgMountEquipSlotItem DlgSeal = cell.GetComponent<DlgMountEquipSlotItem>();
            if (DlgSeal != null)
            {
                DlgSeal.PlayEffect();
            }
        }
    }

    private IEnumerator PlayEffectAllFinish()
    {
        yield return new WaitForSeconds(this.PlayEMEffectAllTime);
        this.SetUpgradeBtnState();
        PlayingMountEquipUpgradeEffect = false;
    }
    /// <summary>
    /// Derives the upgrade controls from the selected slot. With equipment, the button shows only
    /// if its level allows an upgrade and UpgradeFull shows otherwise, and the cost label turns red
    /// when the cost exceeds MountequipPower. With no slot selected, or an empty slot, it shows a
    /// disabled button and cost 0.
    /// </summary>
    public void SetUpgradeBtnState()
    {
        if (UpgradeCostLabel != null && UpgradeBtn != null && UpgradeFull != null && this.sealMan != null)
        {
            int equipid = 0;
            // CurSelectlIndex below 0 means no slot cell is selected, which leaves equipid at 0.
            if (this.MountEquipSlotGridView.CurSelectlIndex >= 0)
            {
                equipid = this.mMount.GetMountEquipIdBySlotPos(this.mCurSelMountID, this.mSlot);
            }
            if (equipid > 0)
            {
                UpgradeBtn.Show(this.sealMan.CanUpgradeByMountEquipLevel((uint)equipid, false));
                UpgradeBtn.SetEnable(true, true);
                UpgradeFull.SetActive(!this.sealMan.CanUpgradeByMountEquipLevel((uint)equipid, false));
                int curpower;
                // Called here only for the cost, with false as the last argument; the bool it
                // returns is ignored. For example, a cost of 120 with power 100 shows a red 120.
                this.sealMan.CanUpgradeMountEquip((uint)equipid, out curpower, false);
                UpgradeCostLabel.text = curpower.ToString();
                if (curpower > this.mMount.MountequipPower)
                {
                    UpgradeCostLabel.color = Color.red;
                }
                else {
                    UpgradeCostLabel.color = Color.white;
                }
            }
            else {
                UpgradeBtn.Show(true);
                UpgradeBtn.SetEnable(false, true);
                UpgradeFull.SetActive(false);
                UpgradeCostLabel.text = "0";
            }
            
        }
    }

    /// <summary>
    /// Resets the right pane: it hides the equipment picker, clears the slot selection with
    /// UpdateView(-1), zeroes the cost, shows a disabled upgrade button and hides UpgradeFull. It
    /// does not rebuild the slot cells; RefreshMountEquipSlot does that.
    /// </summary>
    public void InitView()
    {
        if (EmpowerNode != null)
        {
            EmpowerNode.SetActive(true);
        }

        DlgMountEquipSelect dlg = UEGlobal.GetUIMan().GetDialog<DlgMountEquipSelect>();
        if (dlg!=null)
        {
            dlg.Hide();
        }
        if (MountEquipSlotGridView!=null)
        {
            MountEquipSlotGridView.UpdateView(-1);
        }
        if (UpgradeCostLabel!=null)
        {
            UpgradeCostLabel.text = "0";
            UpgradeCostLabel.color = Color.white;
        }
        if (UpgradeBtn != null)
        {
            this.UpgradeBtn.Show(true);
            this.UpgradeBtn.SetEnable(false, true);
        }
        if (UpgradeFull!=null)
        {
            UpgradeFull.SetActive(false);
        }
        InitEmpowerForver();
    }

    protected override void Tick()
    {
        base.Tick();
        // deltaTime is in seconds; multiplying by 1000 turns it into whole milliseconds to match
        // the counter's period of 500.
        if (mCounter != null && mCounter.IncCounter((uint)(Time.deltaTime * 1000f)))
        {
            this.RefreshNormal();
            this.mCounter.Reset(false);
        }

        // The periodic refresh above runs even without managers; only the effect handling below
        // needs them.
        if (mMount==null||sealMan==null||mountMan==null)
        {
            return;
        }
        if (this.sealMan.effectInfoList != null && this.sealMan.effectInfoList.Count > 0 && !this.PlayingMountEquipUpgradeEffect)
        {
            // The busy flag is set before checking the mount. It stays set until the effect
            // finishes, an empower effect clears it, or the effect is dropped.
            this.PlayingMountEquipUpgradeEffect = true;
            // The entry is removed before the mount check, so each queued effect is handled at
            // most once.
            UEMountSealMan.UpgradeEffectInfo effetinfo = this.sealMan.effectInfoList.Dequeue();
            if (effetinfo.mountId == this.mCurSelMountID)
            {
                this.sealMan.effectInfo = effetinfo;
                this.PlayMountEquipEffect();
            }
            else
            {
                // Effects for a mount not on screen are dropped, not kept for later. The busy flag
                // is cleared in this case.
                this.sealMan.effectInfo = default(UEMountSealMan.UpgradeEffectInfo);
                this.PlayingMountEquipUpgradeEffect = false;
            }
        }

       
        // Checked every frame; PlayEmpowerEffect clears the flag, so the effect starts once per
        // request.
        if (this.sealMan.NeedPlayEmpowerEffect)
        {
            this.PlayEmpowerEffect();
        }
    }

    /// <summary>
    /// Runs on the 500 ms tick. The lottery red point lights only when the level gate is met and
    /// CanFreeLotteryMount is true.
    /// </summary>
    public void RefreshNormal()
    {
        if (MyPowerLabel!=null&&mMount!=null)
        {
            MyPowerLabel.text = mMount.MountequipPower.ToString();
        }
        if (ButtonLottery != null && UEGlobal.GetLottery() != null)
        {
            SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
            if (specialIDConfig != null)
            {
                ButtonLottery.ShowRedPoint(specialIDConfig.mount_equip_unlock_level <= UEGlobal.GetHostPlayerLevel() && UEGlobal.GetLottery().CanFreeLotteryMount(), DlgButton.RedPointType.Yellow);
            }
        }

    }

    /// <summary>
    /// Sends the upgrade request for mCurSelMountID and mSlot only when the slot holds equipment
    /// and CanUpgradeMountEquip, called with true here, allows it.
    /// </summary>
    public void UpgradeBtnOnclick()
    {
        if (sealMan != null && mMount != null)
        {
            int equipid = 0;
            if (this.MountEquipSlotGridView.CurSelectlIndex >= 0)
            {
                equipid = this.mMount.GetMountEquipIdBySlotPos(this.mCurSelMountID, this.mSlot);
            }
            if (equipid > 0)
            {
                int curpower;
                if(this.sealMan.CanUpgradeMountEquip((uint)equipid, out curpower, true))
                {
                    UEC2SCmd.MountEquipUpgrade(this.mCurSelMountID, this.mSlot);
                }
                
            }
        }
    }

    public void EmPowerBtnOnclick()
    {
        DlgMountSealCompose dlgMountSealCompose =UEGlobal.GetUIMan().OpenDialog<DlgMountSealCompose>(false);
    }

    /// <summary>
    /// The row index maps straight into mountMan.cellData, the list sorted in OnInit.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgMountSealCell dLgSealTree = item as DlgMountSealCell;
        if (dLgSealTree != null && mountMan != null)
        {
            dLgSealTree.Init(index, mountMan.cellData[index]);
        }
    }

    /// <summary>
    /// Ignored while the equipment picker is shown and its position tween is still running, so a
    /// tap during the slide doesn't switch mounts under the picker.
    /// </summary>
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        if(mMount==null||sealMan==null||mountMan==null)
        {
            return;
        }
        DlgMountEquipSelect dlgMountEquipSelect = UEGlobal.GetUIMan().GetDialog<DlgMountEquipSelect>();
        if (dlgMountEquipSelect != null && dlgMountEquipSelect.IsShow() && dlgMountEquipSelect.TweenPos.enabled)
        {
            return;
        }
        // mCurSelMountID must be set before RefreshRightView, because the slot cells it builds
        // read it.
        this.mCurSelMountID = this.mountMan.cellData[index].mountID;
        this.RefreshRightView();
    }

    public void RefreshRightView()
    {
        // InitView runs first, so the old slot selection and cost are cleared before the grid is
        // rebuilt for the new mount.
        InitView();
        if (TitleLabel != null)
        {
            TitleLabel.text = mMount.GetCellName(mCurSelMountID);
        }
        this.RefreshMountEquipSlot();
    }

    public void RefreshMountEquipSlot()
    {
        if (MountEquipSlotGridView != null)
        {
            MountEquipSlotGridView.Clear();
            // Exactly three slot cells are built for each mount.
            MountEquipSlotGridView.Init(3, new DlgGridViewBase.DelegateCellEvent(OnCreateMountEquipSlotCell), new DlgGridViewBase.DelegateCellEvent(OnSelectMountEquipSlotCell));
            MountEquipSlotGridView.SetOnLongPressCallback(new DlgGridViewBase.DelegateCellEvent(this.OnLongSelectMountEquipSlotCell)); 
            MountEquipSlotGridView.UpdateView(-1);
        }
    }

    /// <summary>
    /// Rebuilds the left row for the mount so it shows the changed equipment, selects that row,
    /// then updates the slot grid with the given slot selected.
    /// </summary>
    public void OnRefreshSelectedMountEquip(int mountID, int slot)
    {
        // Maps the mount ID to its row in cellData; a null cell from GetCell skips the row
        // refresh.
        int cellIndexByMountId = this.mountMan.GetCellIndexByMountId(mountID);
        if (this.LeftScrollView != null)
        {
            DlgGridCell cell = this.LeftScrollView.GetCell(cellIndexByMountId);
            if (cell != null)
            {
                this.OnCreateScrollCell(cell, cellIndexByMountId);
                this.LeftScrollView.SelectCell(cellIndexByMountId, true);
            }
        }
        if (this.MountEquipSlotGridView != null)
        {
            this.MountEquipSlotGridView.UpdateView(slot);
        }
    }

    

    /// <summary>
    /// Fills a slot cell only when the mount's quality list has an entry at this index. The red
    /// point shows, for an empty slot, whether equipment can go into this mount, and for a filled
    /// slot, whether that equipment can upgrade. With no unlock info, there is no red point and the
    /// gem is 0.
    /// </summary>
    public void OnCreateMountEquipSlotCell(DlgGridCell item, int index)
    {
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }
        DlgMountEquipSlotItem cellComponent = item.GetComponent<DlgMountEquipSlotItem>();
        if (cellComponent != null && this.mMount.GetMountEquipSlotQuilty(this.mCurSelMountID,false)!=null&&this.mMount.GetMountEquipSlotQuilty(this.mCurSelMountID,false).Count> index)
        {
            cellComponent.Init(index, (int)this.mMount.GetMountEquipSlotQuilty(this.mCurSelMountID,false)[index]);
            UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.mMount.GetUnlockMountInfo(this.mCurSelMountID);
            if (unlockMountInfo != null)
            {
                // MountEquipId is indexed by slot; a value of 0 or less means the slot is empty.
                cellComponent.SetGemId((uint)unlockMountInfo.MountEquipId[index]);
                if (unlockMountInfo.MountEquipId[index] <= 0)
                {
                    item.ShowRedPoint(this.mountMan.CanEquipInMountAboutSlot(this.mCurSelMountID,false, true), DlgButton.RedPointType.Red);
                }
                else
                {
                    int num;
                    item.ShowRedPoint(this.sealMan.CanUpgradeMountEquip((uint)unlockMountInfo.MountEquipId[index], out num, false), DlgButton.RedPointType.Red);
                }
            }
            else
            {
                item.ShowRedPoint(false, DlgButton.RedPointType.Red);
                cellComponent.SetGemId(0u);
            }
            cellComponent.SetInlayFlag(this.mountMan.CanEquipInMountAboutSlot(this.mCurSelMountID,false, true));
            cellComponent.SetUnlayClickHandler(UnlayHandler);
            
        }
    }
    /// <summary>
    /// Sends the unload request for the given slot of the mount currently on screen.
    /// </summary>
    void UnlayHandler(int slot)
    {
        UEC2SCmd.MountUnLoadEquip(mCurSelMountID, slot);
    }
    /// <summary>
    /// Stores mSlot before SetUpgradeBtnState, which reads it. A filled slot hides the picker. An
    /// empty slot opens the picker only when CanEquipInMountAboutSlot, called with true, allows it.
    /// It uses the same tween guard as OnSelectCell.
    /// </summary>
    public void OnSelectMountEquipSlotCell(DlgGridCell item, int index)
    {
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }
        DlgMountEquipSelect dlgMountEquipSelect = UEGlobal.GetUIMan().GetDialog<DlgMountEquipSelect>();
        if (dlgMountEquipSelect != null && dlgMountEquipSelect.IsShow() && dlgMountEquipSelect.TweenPos.enabled)
        {
            return;
        }
        this.mSlot = index;
        int mountEquipIdBySlotPos = this.mMount.GetMountEquipIdBySlotPos(this.mCurSelMountID, this.mSlot);
        this.SetUpgradeBtnState();
        if (mountEquipIdBySlotPos > 0)
        {
            if (dlgMountEquipSelect != null)
            {
                dlgMountEquipSelect.Hide();
            }
            if (this.EmpowerNode != null)
            {
                // Inside this branch the expression is always true, so the empower node shows.
                this.EmpowerNode.SetActive(mountEquipIdBySlotPos > 0);
            }

        }
        else
        {
            if (this.mountMan.CanEquipInMountAboutSlot(this.mCurSelMountID, true, true))
            {
                if (dlgMountEquipSelect != null)
                {
                    dlgMountEquipSelect.Init(index, this.mCurSelMountID);
                    dlgMountEquipSelect.Show();
                }
                if (this.EmpowerNode != null)
                {
                    // Inside this branch the expression is always false, so the empower node
                    // hides.
                    this.EmpowerNode.SetActive(mountEquipIdBySlotPos > 0);
                }
            }
        }
    }

    /// <summary>
    /// A long press shows the item hover only for a filled slot; it reads the pressed index
    /// directly and leaves mSlot unchanged.
    /// </summary>
    public void OnLongSelectMountEquipSlotCell(DlgGridCell item, int index)
    {
        if (this.mMount == null || this.sealMan == null || this.mountMan == null)
        {
            return;
        }
        int mountEquipIdBySlotPos = this.mMount.GetMountEquipIdBySlotPos(this.mCurSelMountID, index);
        if (mountEquipIdBySlotPos > 0)
        {
            UIUtility.ShowIvtrItemHover((uint)mountEquipIdBySlotPos, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// Selects the row for mountId, and then slotIndex if that is in range. A mount with no valid
    /// row, such as index -1, falls back to row 0 with no slot selected.
    /// </summary>
    public void SelectSlot(int mountId, int slotIndex)
    {
        if (this.mountMan == null)
        {
            return;
        }
        int cellIndexByMountId = this.mountMan.GetCellIndexByMountId(mountId);
        int cellCount = this.LeftScrollView.GetCellCount();
        if (cellIndexByMountId >= 0 && cellIndexByMountId < cellCount)
        {
            this.LeftScrollView.SelectCell(cellIndexByMountId, true);
            if (null != this.MountEquipSlotGridView && slotIndex >= 0 && slotIndex < this.MountEquipSlotGridView.GetCellCount())
            {
                this.MountEquipSlotGridView.SelectCell(slotIndex, true);
            }
        }
        else
        {
            this.LeftScrollView.SelectCell(0, true);
        }
    }
}
