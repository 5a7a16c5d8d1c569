/*
 * Fills one cell of a mount grid from a MountCell entry and builds a nested three-cell grid of
 * equipment slots for that mount. Init stores the data and fetches the host mount, mount manager
 * and seal manager from UEGlobal, then rebuilds the slot grid. It then switches the active marker
 * and shows either the unlocked label with level text or the locked label. The nested grid calls
 * OnCreateMountEquipSlotCell for each slot, which reads the slot quality, gem id and inlay flag
 * for this cell's mount. Init has to run first, because the callback returns early while mData or
 * any manager is null.
 */
using UnityEngine;
using System;
using UEngine;

public class DlgMountSealUpgradeCell : DlgGridCell
{
    public UILabel UnlockItem;
    public UILabel LockItem;
	public UILabel Level;
    public GameObject Active;
    public DlgGridView MountEquipSlotGridView;

    private MountCell mData;
    private UEHostMount mMount;
    private UEMountMan mountMan;
    private UEMountSealMan sealMan;

    public void Init(int index, MountCell data)
    {
        mData = data;

        Index = index;

        mMount = UEGlobal.GetHostMount();
        mountMan = UEGlobal.GetMountMan();
        sealMan = UEGlobal.GetMountSealMan();
        // If any of the three globals is missing, the cell keeps whatever its widgets showed
        // before, and even the slot grid is not refreshed.
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }
        RefeshMountEquipSlot();
        if (data.isActive)
        {
            Active.gameObject.SetActive(true);
        }
        else
        {
            Active.gameObject.SetActive(false);
        }
        // A cell counts as open when it is not locked or when its time activation flag is set, so
        // a locked but time-activated cell still shows its name and level text.
        if (!data.islock || data.isTimeActive)
        {
            if(LockItem!=null)
            {
                LockItem.gameObject.SetActive(false);
            }
            if(UnlockItem!=null)
            {
                UnlockItem.gameObject.SetActive(true);
                UnlockItem.text = data.name;
            }
            if(Level!=null)
            {
                // Level 0 shows no text. Otherwise MOUNT_LEVEL is formatted with the level, so
                // level 3 fills {0} with 3, and a max-stage cell shows the full-level string
                // instead.
                if (data.level == 0)
                {
                    Level.text = string.Empty;
                }
                else if (data.isMaxStage == false)
                {
                    Level.text = string.Format(UEGlobal.GetString("MOUNT_LEVEL"), data.level);
                }
                else
                {
                    Level.text = UEGlobal.GetString("MOUNT_LEVELFULL");
                }
               
            }
           
        }
        else if (data.islock)
        {
            if (UnlockItem != null)
            {
                UnlockItem.gameObject.SetActive(false);
            }
            if (LockItem != null)
            {
                LockItem.gameObject.SetActive(true);
            }
            if (LockItem != null)
            {
                LockItem.text = data.name;
            }
            // A locked cell without time activation hides the active marker even if data.isActive
            // switched it on above.
            if(Active!=null&&data.isTimeActive==false)
            {
                Active.SetActive(false);
            }
           
        }  
    }

    public void RefeshMountEquipSlot()
    {
        if(mountMan!=null&&MountEquipSlotGridView!=null)
        {
            MountEquipSlotGridView.Clear();
            // Three slot cells are always requested. The callback skips any index at or past the
            // length of the quality list, so with two qualities the third cell is never
            // initialised.
            MountEquipSlotGridView.Init(3, new DlgGridViewBase.DelegateCellEvent(OnCreateMountEquipSlotCell), null);
            MountEquipSlotGridView.UpdateView(-1);
        }
    }

    public void OnCreateMountEquipSlotCell(DlgGridCell item, int index)
    {
        if (mMount == null || sealMan == null || mountMan == null||mData==null)
        {
            return;
        }

        DlgMountEquipSlotItem slotItem = item.GetComponent<DlgMountEquipSlotItem>();
        // The index must be below the number of slot qualities for this mount, and the quality
        // list must not be null.
        if (slotItem != null && mMount.GetMountEquipSlotQuilty(mData.mountID,false) != null && mMount.GetMountEquipSlotQuilty(mData.mountID, false).Count > index)
        {
            slotItem.Init(index,(int)mMount.GetMountEquipSlotQuilty(mData.mountID, false)[index]);
            UEHostMount.MountInfo.UnLockMount info = mMount.GetUnlockMountInfo(mData.mountID);
            if (info != null)
            {
                // The gem id comes from the unlocked-mount info at the same slot index. A mount
                // with no unlock info gets gem id 0.
                slotItem.SetGemId((UInt32)info.MountEquipId[index]);
            }
            else
            {
                slotItem.SetGemId(0);
            }
            // The inlay flag depends only on the mount, so every slot cell of this mount gets the
            // same value.
            slotItem.SetInlayFlag(mountMan.CanEquipInMountAboutSlot(mData.mountID,false,true));
          
        }

    }
}
