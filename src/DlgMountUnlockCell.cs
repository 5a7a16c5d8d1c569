/*
 * Shows one requirement row for unlocking a mount, where Index picks which of the mount's
 * requirements this cell shows. Init looks up the mount config and the global pack set, host mount
 * and mount manager, asks the manager how many requirements exist, and hides any cell whose Index
 * is past that count. A visible cell gets description and progress text from the manager and then
 * changes layout by unlock type. Item requirements show an inventory item and wire ItemBtn to
 * OnClickItemCell; servant requirements fill a servant cell from mountMan.ServantData and wire
 * OnClickServantCell. OnClickServantCell steps through three nested dialogs to select the required
 * servant in the collection list.
 */
using UnityEngine;
using UEngine;

public class DlgMountUnlockCell : DlgGridCell
{
	public UILabel MountUnlockName;
    public UILabel MountUnlockNum;
    public GameObject ServantUnLock;
    public GameObject ItemUnlock;
    public DlgButton ServantItemBtn;
    public GameObject staticHead;
    public DlgButton ItemBtn;
    public DlgServantCell serverCell;
    public DlgInventoryItem dlgInventoryItem;
    private int m_mountId;
    private UEHostMount mMount;
    private UEMountMan mountMan;

    public void Init(int mountID)
    {
        m_mountId = mountID;

        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mountID);
        if (config == null)
            return;

        UEHostPackSet hostPackSet = UEGlobal.GetHostPackSet();
        if (hostPackSet == null)
            return;

        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
            return;
        mountMan = UEGlobal.GetMountMan();
        if (mountMan == null)
            return;

        if (MountUnlockName == null || MountUnlockNum == null || ServantUnLock == null || staticHead == null || ItemUnlock == null || ServantItemBtn == null || ItemBtn == null
            || serverCell == null)
        {
            return;
        }
        // Only the out count from CanUnlock is used. With num 2, cells with Index 0 and 1 show and
        // the cell with Index 2 hides.
        int num =0; mountMan.CanUnlock(mountID, out num);
        if (Index < num)
            Show(true);
        else
        {
            Show(false);
            return;
        }

        // staticHead starts hidden and is shown again only on the first servant row.
        staticHead.SetActive(false);
        MountUnlockName.text = mountMan.GetDes(mountID, Index);
        MountUnlockNum.text = mountMan.GetUnlockNumDes(mountID,Index);
        UEMountMan.UnlockType type = mountMan.GetUnLockType(mountID);
        switch (type)
        {
            // NONE hides the cell even though its name and number text were already set above.
            case UEMountMan.UnlockType.NONE:
                Show(false);
                break;
            case UEMountMan.UnlockType.MOUNT_NUM:
            case UEMountMan.UnlockType.TASK:
                if (ServantUnLock != null)
                    ServantUnLock.SetActive(false);

                if (ItemUnlock != null)
                    ItemUnlock.SetActive(false);

                break;
            case UEMountMan.UnlockType.ITEM:
                if (ServantUnLock != null)
                    ServantUnLock.SetActive(false);

                if (ItemUnlock != null)
                    ItemUnlock.SetActive(true);

                // The item id comes from the config's unlock_req_item entry at this cell's Index,
                // so the config must list at least Index + 1 items.
                dlgInventoryItem.SetItem(config.unlock_req_item[Index].unlock_req_item_tid);
                ItemBtn.SetOnClickCallback(OnClickItemCell);
                break;
            case UEMountMan.UnlockType.SERVANT:
                if (ServantUnLock != null)
                    ServantUnLock.SetActive(true);

                if (ItemUnlock != null)
                    ItemUnlock.SetActive(false);

                ServantItemBtn.SetOnClickCallback(OnClickServantCell);

                // ServantData is indexed by the cell's Index. A missing host servant or an unknown
                // servant id leaves the servant widgets as they were.
                UEHostServant.ServantItem servantItem = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetServantItem(mountMan.ServantData[Index].id) : null;

                if (servantItem != null)
                { 
                            staticHead.SetActive(Index == 0);
                            serverCell.Init(servantItem,false);
                            serverCell.SetLevel((int)mountMan.ServantData[Index].level);
                            serverCell.SetStarNum((int)mountMan.ServantData[Index].star);
                            // This replaces the manager's progress text. It shows 1/1 only when
                            // the owned servant meets both the level and the star requirement;
                            // level 30 with 2 stars against a requirement of 30 and 3 gives 0/1.
                            if (servantItem.Level >= mountMan.ServantData[Index].level)
                            {
                                if (servantItem.StarNum >= mountMan.ServantData[Index].star)
                                {
                                    MountUnlockNum.text = "1/1";
                                }
                                else
                                {
                                    MountUnlockNum.text = "0/1";
                                }
                            }
                            else
                            {
                                MountUnlockNum.text = "0/1";
                            }               
                }
                break;
        }
    }

    public void OnClickItemCell()
    {
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)m_mountId);
        if (config == null)
            return;
        // The config is looked up again by the stored mount id, because Init keeps no reference to
        // it.
        UIUtility.ShowIvtrItemHover(config.unlock_req_item[Index].unlock_req_item_tid, DlgEquipHover.From.Other);
    }

    public void OnClickServantCell()
    {
        DlgMinionMain Dlg = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (Dlg != null && Dlg._gridViewTab != null)
        {
            // Each step selects a tab and then fetches the dialog that tab shows. If a dialog is
            // not found, the chain stops there.
            Dlg._gridViewTab.SelectCell((int)DlgMinionMain.TabType.DLG_SERVANT_PROPERTY, true);
            DlgServantPropertyMain childDlg = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
            if (childDlg != null && childDlg._gridViewTab != null)
            {
                childDlg._gridViewTab.SelectCell((int)DlgServantPropertyMain.TabType.DLG_SERVANT_COLLECTION,true);
                DlgServantCollection collDlg = UEGlobal.GetUIMan().GetDialog<DlgServantCollection>();
                if (collDlg != null)
                {
                    UEHostServant key = UEGlobal.GetHostServant();
                    if (key == null)
                        return;
                    // The matching servant's position in LstServantItem is used as the cell index
                    // in AllItemsView, so both lists are taken to share the same order.
                    for (int i = 0; i < key.LstServantItem.Count; i++)
                    {
                        if (key.LstServantItem[i].GetID() == mountMan.ServantData[Index].id && collDlg.AllItemsView != null)
                        {
                            collDlg.AllItemsView.SelectCell(i, true);
                            break;
                        }
                    }   
                }
            }
        }
    }
}
