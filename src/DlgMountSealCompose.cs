/*
 * Lets the player mark mount equipment in the pack to spend as empower power. The seal manager
 * owns both the pack list and the three color flags; OnInit resets the flags, builds the list with
 * SetMountEquipInPackList and draws it. Color toggles and taps on single items change the isCheck
 * marks in that shared list, and the power label shows GetEmpowerNum for the current marks. The
 * empower button sends the marked slots from GetCmdSlot, asking for confirmation first when
 * GetCmdSlot's out flag is false.
 */
using System;
using UnityEngine;

public class DlgMountSealCompose : DlgPanel
{
    public DlgScrollView dlgScrollView;

    public UILabel powerLabel;


    public DlgCheckBox BlueCheckBox;

    public DlgCheckBox PurpleCheckBox;

    public DlgCheckBox OrangeCheckBox;

    public DlgButton EmpowerBtn;

    /// <summary>
    /// Caps how many rows are drawn and is passed as the limit to CheckByColor; with 200 items in
    /// the pack, only the first 150 rows are drawn.
    /// </summary>
    public int MountEquipitemMaxLimit = 150;

    private UEHostMount mMount;
    private UEMountMan mountMan;
    private UEMountSealMan sealMan;

    public override void OnInit()
    {
        base.OnInit();
        this.mMount = (UEHostMount)UEGlobal.GetHostMount();
        this.mountMan = (UEMountMan)UEGlobal.GetMountMan();
        this.sealMan = (UEMountSealMan)UEGlobal.GetMountSealMan();
        if (this.mMount == null || this.sealMan == null || this.mountMan == null)
        {
            return;
        }
        if (this.EmpowerBtn != null)
        {
            this.EmpowerBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(EmpowerOnclick));
        }
        // Flags live on the shared seal manager, so they are reset on each init to match the
        // unchecked boxes below.
        sealMan.isBlueCheck = false;
        sealMan.isPurpleCheck = false;
        sealMan.isOrangeCheck = false; 
         if (this.BlueCheckBox!=null)
        {
            this.BlueCheckBox.SetOnClickCallback(new DlgButton.ButtonDelegate(BlueCheckBoxOnclick));
            this.BlueCheckBox.SetChecked(false, true);
        }
        if (this.PurpleCheckBox!=null)
        {
            this.PurpleCheckBox.SetOnClickCallback(new DlgButton.ButtonDelegate(PurpleCheckBoxOnclick));
            this.PurpleCheckBox.SetChecked(false, true);
        }
        if (this.OrangeCheckBox!=null)
        {
            this.OrangeCheckBox.SetOnClickCallback(new DlgButton.ButtonDelegate(OrangeCheckBoxOnclick));
            this.OrangeCheckBox.SetChecked(false, true);
        }
        if (powerLabel!=null)
        {
            powerLabel.text = "0";
        }
        // Builds the pack list before RefeshPack reads it.
        sealMan.SetMountEquipInPackList();
        RefeshPack();
    }

    /// <summary>
    /// Does nothing when GetCmdSlot returns no slots. When its out flag is false, a message box
    /// asks first and OnEmPowerCallBack sends on OK.
    /// </summary>
    public void EmpowerOnclick()
    {
        if (sealMan==null)
        {
            return;
        }
        bool flag = false;
        ushort[] cmdSlot = sealMan.GetCmdSlot(out flag);
        if (cmdSlot.Length > 0)
        {
            if (!flag)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("MOUNT_SEAL_CAN_NOT_EMPOWER"), string.Empty, new DlgMsgBox.DelegateMsgBox(this.OnEmPowerCallBack), null,null,null,false,false,false);
            }
            else
            {
                UEC2SCmd.MountEquipEmpower(0, cmdSlot.Length, cmdSlot);
            }
        }
    }

    public void OnEmPowerCallBack(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3=null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            bool flag = false;
            // Slots are fetched again when the player confirms, so marks changed while the box was
            // open are the ones sent.
            ushort[] cmdSlot = sealMan.GetCmdSlot(out flag);
            if (cmdSlot.Length > 0)
            {
                UEC2SCmd.MountEquipEmpower(0, cmdSlot.Length, cmdSlot);
            }
        }
    }

    public void BlueCheckBoxOnclick()
    {
        if (mMount == null || sealMan == null || mountMan == null || this.BlueCheckBox == null)
        {
            return;
        }
        this.sealMan.isBlueCheck = !this.sealMan.isBlueCheck;
        // The box is set to the opposite of the flag; the click toggles it after this callback.
        this.BlueCheckBox.SetChecked(!this.sealMan.isBlueCheck, true);
        this.RefeshPack();
    }
    public void PurpleCheckBoxOnclick()
    {
        if (mMount == null || sealMan == null || mountMan == null || this.PurpleCheckBox == null)
        {
            return;
        }
        // Same toggle pattern as the blue box: the flag flips and the box is set to the opposite
        // before the click toggles it.
        this.sealMan.isPurpleCheck = !this.sealMan.isPurpleCheck;
        this.PurpleCheckBox.SetChecked(!this.sealMan.isPurpleCheck, true);
        this.RefeshPack();
    }
    public void OrangeCheckBoxOnclick()
    {
        if (mMount == null || sealMan == null || mountMan == null || this.OrangeCheckBox == null)
        {
            return;
        }
        this.sealMan.isOrangeCheck = !this.sealMan.isOrangeCheck;
        this.OrangeCheckBox.SetChecked(!this.sealMan.isOrangeCheck, true);
        this.RefeshPack();
    }

    

    /// <summary>
    /// Applies the three color flags in the order blue, purple, orange, updates the power total,
    /// then redraws the list.
    /// </summary>
    public void RefeshPack()
    {
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }
        sealMan.CheckByColor(UEMountSealMan.SelectColor.Blue, this.sealMan.isBlueCheck, this.MountEquipitemMaxLimit);
        sealMan.CheckByColor(UEMountSealMan.SelectColor.Purple, this.sealMan.isPurpleCheck, this.MountEquipitemMaxLimit);
        sealMan.CheckByColor(UEMountSealMan.SelectColor.Orange, this.sealMan.isOrangeCheck, this.MountEquipitemMaxLimit);
        if (powerLabel!=null)
        {
            powerLabel.text = sealMan.GetEmpowerNum().ToString();
        }
        if (this.dlgScrollView != null)
        {
            // Draws the smaller of the pack size and the limit: 40 items draw 40 rows, and 300
            // draw 150.
            int num = (this.sealMan.mMountEquipInPackList.Count < this.MountEquipitemMaxLimit) ? this.sealMan.mMountEquipInPackList.Count : this.MountEquipitemMaxLimit;
            this.dlgScrollView.Init(num, new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell), new DlgGridViewBase.DelegateCellEvent(this.OnSelectCell));
            this.dlgScrollView.UpdateView(-1);
        }
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        // Child component 0 is the check mark and child component 1 is the item view.
        Transform cellComponent = item.GetCellComponent<Transform>(0);
        if (mMount == null || sealMan == null || mountMan == null || cellComponent == null)
        {
            return;
        }
        // The check mark mirrors the shared isCheck, so rows redrawn after a color toggle show the
        // new marks.
        cellComponent.gameObject.SetActive(this.sealMan.mMountEquipInPackList[index].isCheck);
        DlgMountEquipItem cellComponent2 = item.GetCellComponent<DlgMountEquipItem>(1);
        if (cellComponent2 != null && sealMan != null && index < this.sealMan.mMountEquipInPackList.Count)
        {
            UEIvtrMountEquip ivtrMountEquip = this.sealMan.mMountEquipInPackList[index].MountEquip;
            cellComponent2.SetItem(ivtrMountEquip, -1);
            cellComponent2.HideInlayUI();
            if (cellComponent2._countLabel != null)
            {
                cellComponent2._countLabel.gameObject.SetActive(ivtrMountEquip.level<6);//当等于最高等级时，不显示等级
            }
        }
    }

    /// <summary>
    /// Flips one item's mark without rerunning CheckByColor, so the color boxes keep their state
    /// while the power total updates.
    /// </summary>
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        Transform cellComponent = cell.GetCellComponent<Transform>(0);
        if (mMount == null || sealMan == null || mountMan == null || cellComponent == null)
        {
            return;
        }
        this.sealMan.mMountEquipInPackList[index].isCheck = !this.sealMan.mMountEquipInPackList[index].isCheck;
        cellComponent.gameObject.SetActive(this.sealMan.mMountEquipInPackList[index].isCheck);
        if (powerLabel != null)
        {
            powerLabel.text = this.sealMan.GetEmpowerNum().ToString();
        }
    }
}
