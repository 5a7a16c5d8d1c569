/*
 * Runs a picker that lists the pack items which can go into one slot of one mount. Init has the
 * mount manager build mMountEquipInPackList for that mount and slot, sizes the scroll view to the
 * list and hides the mount viewport. Cells are filled, tapped and long-pressed by their index into
 * that same list. A tap sends a load request, and InlayResultSimplified then flies the item's icon
 * from its list cell to the target slot before refreshing the mount or seal dialog. The back
 * button hides the picker, brings the viewport back and refreshes the seal view.
 */
using System;
using UnityEngine;

public class DlgMountEquipSelect : DlgChild
{
    public DlgScrollView dlgScrollView;
    public int m_slot;

    public int m_mountId;

    public UEMountMan mountMan;
    public DlgButton BeBackBtn;

    public GameObject NoTip;

    public UISprite tweenSp;

    public TweenPosition TweenPos;

    /// <summary>
    /// The tween group that both plays the inlay flight and is reset in OnHide.
    /// </summary>
    public int NormalTweenGroup = 10;
    public void Init(int slot, int mountID)
    {
        m_slot = slot;
        m_mountId = mountID;
        mountMan = UEGlobal.GetMountMan();
        if (mountMan == null)
            return;

        // This has to run before the list is read below, because NoTip and the scroll view's cell
        // count both come from the list it builds.
        mountMan.SetMountEquipInPackList(m_mountId, m_slot);

        if (NoTip != null)
        {
            NoTip.gameObject.SetActive(mountMan.mMountEquipInPackList.Count <= 0);
        }

        if (dlgScrollView != null)
        {
            dlgScrollView.Init(mountMan.mMountEquipInPackList.Count, OnCreateScrollCell, OnSelectCell);
            dlgScrollView.SetOnLongPressCallback(OnSelectCellLongPress);//长按回调
            dlgScrollView.UpdateView();
        }

        DlgMountViewPort dlgMountViewPort = UEGlobal.GetUIMan().GetDialog<DlgMountViewPort>();
            if (dlgMountViewPort != null)
            {
                dlgMountViewPort.Hide();
            }

        if (BeBackBtn != null)
        {
            BeBackBtn.SetOnClickCallback(BeBackBtnOnclick);
            BeBackBtn.SetEnable(true);
        }

    } 
    public override void OnHide()
    {
        base.OnHide();
        // Resets the flight tween and hides its sprite, so a hidden picker leaves no icon stuck
        // mid-flight.
        UEUITools.ResetTween(this, NormalTweenGroup, true, false);

        if (tweenSp != null)
        {
            tweenSp.gameObject.SetActive(false);
        }
    }

    void BeBackBtnOnclick()
    {
        Hide();
        DlgMountViewPort dlgMountViewPort = UEGlobal.GetUIMan().GetDialog<DlgMountViewPort>();
        if(dlgMountViewPort != null)
        {
            dlgMountViewPort.Show();
            UEUITools.ResetTween(dlgMountViewPort, 9, true, true);
        } 
        // The seal dialog is rebuilt only while it is open, so changes made here show up there.
        DlgMountSeal dlgMountSeal = UEGlobal.GetUIMan().GetDialog<DlgMountSeal>();
        if(dlgMountSeal != null && dlgMountSeal.IsShow())
        {
            dlgMountSeal.InitView();
        }
    }

    // 设置坐骑装备信息
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgMountEquipItem mountEquipItem = item.GetCellComponent<DlgMountEquipItem>(0);
        if (mountEquipItem != null && mountMan != null && index < mountMan.mMountEquipInPackList.Count)
        {
            UEIvtrMountEquip equip = mountMan.mMountEquipInPackList[index].MountEquip;
            mountEquipItem.SetItem(equip, -1);

            // The final argument is false here but true in OnSelectCell. This view only ever marks
            // a cell CANNOTINLAY or BETTER, never WORSE.
            if (!mountMan.CanEquipInMount(m_mountId, (int)equip.Tid, m_slot, false))
            {
                mountEquipItem.ShowBetterInlayUI(DlgMountEquipItem.State.CANNOTINLAY);
            }
            else
            {
                mountEquipItem.ShowBetterInlayUI(DlgMountEquipItem.State.BETTER);
            }
        }
    }

    // 选择了某个坐骑装备
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        if (mountMan != null && index < mountMan.mMountEquipInPackList.Count && mountMan.mMountEquipInPackList[index].MountEquip != null)
        {
            int mountEquipTid = (int)mountMan.mMountEquipInPackList[index].MountEquip.Tid;
            if (mountMan.CanEquipInMount(m_mountId, mountEquipTid, m_slot, true))
            {
                // The request carries the item's pack Index rather than its list position, with 0
                // as the byte argument.
                UEC2SCmd.MountLoadEquip(m_mountId, (byte)0, mountMan.mMountEquipInPackList[index].Index, m_slot);
            }
        }
    }

    public void OnSelectCellLongPress(DlgGridCell cell, int index)
    {
        if (mountMan != null && index < mountMan.mMountEquipInPackList.Count && mountMan.mMountEquipInPackList[index].MountEquip != null)
        {
            int mountEquipTid = (int)mountMan.mMountEquipInPackList[index].MountEquip.Tid;
            UIUtility.ShowIvtrItemHover((uint)(mountEquipTid), DlgEquipHover.From.Other);
        }
    }


    public void InlayResultSimplified(int packSolt, int slotIndex)
    {
        Vector3 fromPos;
        Vector3 toPos;
        // The flight plays only if a target slot cell was found and the sprite, its parent and the
        // tween all exist. Otherwise the refresh runs at once.
        var ret = CheckInlayTween(slotIndex, packSolt, out fromPos, out toPos);
        if (mountMan != null && tweenSp != null && tweenSp.transform.parent != null && TweenPos != null && ret)
        {
            for (int i = 0; i < mountMan.mMountEquipInPackList.Count; i++)
            {
                if (mountMan.mMountEquipInPackList[i].Index == packSolt)
                {
                    if (mountMan.mMountEquipInPackList[i].MountEquip != null)
                    {
                        UEUITools.SetSpriteName(tweenSp, mountMan.mMountEquipInPackList[i].MountEquip.GetIconName());
                    }
                    break;
                }
            }

            tweenSp.gameObject.SetActive(true);
            // World positions are converted into the sprite parent's local space because
            // TweenPosition animates localPosition.
            var from = tweenSp.transform.parent.InverseTransformPoint(fromPos);
            var end = tweenSp.transform.parent.InverseTransformPoint(toPos);
            tweenSp.transform.localPosition = from;
            TweenPos.from = from;
            TweenPos.to = end;
            // The string is the name of InlayResultUISimplified, the same refresh that the else
            // branch calls directly, so renaming that method means updating this string too. The
            // back button stays disabled while the icon flies.
            UEUITools.PlayTween(this, NormalTweenGroup, true, "InlayResultUISimplified");

            if (BeBackBtn != null)
            {
                BeBackBtn.SetEnable(false);
            }
        }
        else
        {
            InlayResultUISimplified();
        }
    }



    void InlayResultUISimplified()
    {
        if (tweenSp != null)
        {
            tweenSp.gameObject.SetActive(false);
        }

        UEHostMount hostMount = UEGlobal.GetHostMount();
        if(hostMount != null)
        {
            DlgMount dlgMount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
            // The mount dialog is updated only when it is on its UpFull page with a selected mount
            // ID above 0, using that mount's unlock info.
            if(dlgMount != null && dlgMount.IsShow() && dlgMount.mNowPage == DlgMount.PageState.UpFull && dlgMount.mCurSelMountID > 0)
            {
                UEHostMount.MountInfo.UnLockMount mountInfo = hostMount.GetUnlockMountInfo(dlgMount.mCurSelMountID);
                dlgMount.UpdatePage(mountInfo, 0);
            }

            DlgMountSeal dlgMountSeal = UEGlobal.GetUIMan().GetDialog<DlgMountSeal>();
            if (dlgMountSeal != null && dlgMountSeal.IsShow())
            {
                dlgMountSeal.OnRefreshSelectedMountEquip(m_mountId, m_slot);
            }
        }
    }

    /// <summary>
    /// fromPos is the on-screen cell of the list entry whose pack Index matches, and it stays zero
    /// if that cell is not found. toPos comes from the mount dialog's slot grid if that dialog is
    /// open, or else from the seal dialog's. The return value reflects only whether a target cell
    /// was found.
    /// </summary>
    bool CheckInlayTween(int slotIndex, int PackSlotIndex, out Vector3 fromPos, out Vector3 toPos)
    {
        fromPos = Vector3.zero;
        toPos = Vector3.zero;
        if (dlgScrollView == null)
            return false;

        for (int i = 0; i < mountMan.mMountEquipInPackList.Count; i++)
        {
            if (mountMan.mMountEquipInPackList[i].Index == PackSlotIndex)
            {
                if (mountMan.mMountEquipInPackList[i].MountEquip != null)
                {
                    DlgGridCell cell = dlgScrollView.GetCell(i);
                    if (cell != null)
                    {
                        fromPos = cell.transform.position;
                    }
                }
                break;
            }
        }

        //是否选择坐骑界面
        DlgMount mount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
        if (mount != null && mount.IsShow() && mount.MountEquipSlotGridView != null)
        {
            DlgGridCell cell = mount.MountEquipSlotGridView.GetCell(slotIndex);
            if (cell != null)
            {
                toPos = cell.transform.position;
                return true;
            }
        }

        //是否封印界面
        DlgMountSeal seal = UEGlobal.GetUIMan().GetDialog<DlgMountSeal>();
        if (seal != null && seal.IsShow() && seal.MountEquipSlotGridView != null)
        {
            DlgGridCell cell = seal.MountEquipSlotGridView.GetCell(slotIndex);
            if (cell != null)
            {
                toPos = cell.transform.position;
                return true;
            }
        }
        return false;
    }
}
