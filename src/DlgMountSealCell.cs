/*
 * Draws one row of the mount list: the mount's name, its lock state, level text, a three-slot
 * equipment grid for display only, and a red point. Init stores the MountCell data and the three
 * managers, rebuilds the mini grid and switches between the unlocked and locked labels. Tick
 * drives CheckRedPoint through a 500 ms counter created in the constructor, so the red point keeps
 * updating between Init calls.
 */
using System;
using UnityEngine;

public class DlgMountSealCell : DlgGridCell
{
    public UILabel UnlockItem;
    public UILabel LockItem;
    public UILabel Level;
    public GameObject Active;
    public DlgGridView MountEquipSlotGridView;

    private UECounter mCounterForRedPoint;
    private MountCell mData;
    private UEHostMount mMount;
    private UEMountMan mountMan;
    private UEMountSealMan sealMan;

    public DlgMountSealCell()
    {
        mCounterForRedPoint = new UECounter();
        mCounterForRedPoint.period = 500u;
        mCounterForRedPoint.pause = (false);
    }

    /// <summary>
    /// A row counts as unlocked when islock is false or isTimeActive is true. In the locked branch,
    /// Active is hidden only when the row is not time-active.
    /// </summary>
    public void Init(int index, MountCell data)
    {
        mData = data;
        Index = index;
        mMount = (UEHostMount)UEGlobal.GetHostMount();
        mountMan = (UEMountMan)UEGlobal.GetMountMan();
        sealMan = (UEMountSealMan)UEGlobal.GetMountSealMan();
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }
        // The mini grid reads the mount from mData, which was set just above.
        this.RefeshMountEquipSlot(data.mountID);
        if (data.isActive)
        {
            Active.gameObject.SetActive(true);
        }
        else
        {
            Active.gameObject.SetActive(false);
        }
        if (!data.islock||data.isTimeActive)
        {
            if(LockItem!=null)
            {
                LockItem.gameObject.SetActive(false);
            }
            if (UnlockItem!=null)
            {
                UnlockItem.gameObject.SetActive(true);
                UnlockItem.text = data.name;
            }
            
            if (Level!=null)
            {
                // Level 0 shows nothing, a level below max stage formats MOUNT_LEVEL (level 3
                // fills in 3), and a maxed stage shows MOUNT_LEVELFULL.
                if (data.level==0)
                {
                    Level.text = string.Empty;
                }
                else if(!data.isMaxStage)
                {
                    Level.text =string.Format( UEGlobal.GetString("MOUNT_LEVEL"),data.level);
                }
                else 
                {
                    Level.text = UEGlobal.GetString("MOUNT_LEVELFULL");
                }
            }
        }
        else if(data.islock)
        {
            if (UnlockItem != null)
            {
                UnlockItem.gameObject.SetActive(false);
            }
            if (LockItem != null)
            {
                LockItem.gameObject.SetActive(true);
            }
            if(LockItem!=null)
            {
                LockItem.text = data.name;
            }
            if (Active !=null&&!data.isTimeActive)
            {
                Active.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// The create callback takes the mount from mData, so mData must be set before this runs, as
    /// Init does.
    /// </summary>
    public void RefeshMountEquipSlot(int id)
    {
        if (mountMan != null && MountEquipSlotGridView != null)
        {
            MountEquipSlotGridView.Clear();
            // Has no select callback, so tapping a slot here does nothing.
            MountEquipSlotGridView.Init(3, new DlgGridViewBase.DelegateCellEvent(OnCreateMountEquipSlotCell), null);
            MountEquipSlotGridView.UpdateView(-1);
        }
    }

    /// <summary>
    /// Same slot filling as the panel's right grid, but without per-slot red points or the unlay
    /// handler.
    /// </summary>
    public void OnCreateMountEquipSlotCell(DlgGridCell item, int index)
    {
        if (mMount == null || sealMan == null || mountMan == null||mData==null)
        {
            return;
        }
        DlgMountEquipSlotItem cellComponent = item.GetComponent<DlgMountEquipSlotItem>();
        if (cellComponent != null && this.mMount.GetMountEquipSlotQuilty(mData.mountID,false) != null && this.mMount.GetMountEquipSlotQuilty(mData.mountID,false).Count > index)
        {
            cellComponent.Init(index, (int)this.mMount.GetMountEquipSlotQuilty(mData.mountID,false)[index]);
            UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.mMount.GetUnlockMountInfo(mData.mountID);
            if (unlockMountInfo != null)
            {
                cellComponent.SetGemId((uint)unlockMountInfo.MountEquipId[index]);
            }
            else
            {
                cellComponent.SetGemId(0u);
            }
            cellComponent.SetInlayFlag(this.mountMan.CanEquipInMountAboutSlot(mData.mountID,false, true));
        }
    }

    /// <summary>
    /// Shows red when the mount has an empty slot that can take equipment, or any equipment that
    /// can upgrade; otherwise it clears the point. It needs mData, so it relies on Init having run.
    /// </summary>
    private void CheckRedPoint()
    {
        UEHostMount hostMount = (UEHostMount)UEGlobal.GetHostMount();
        if (hostMount != null)
        {
            if (hostMount.HaveEmptySlotAndCanEquip(this.mData.mountID))
            {
                base.ShowRedPoint(true, DlgButton.RedPointType.Red);
            }
            else if (hostMount.HaveMountEquipCanUpgrade(mData.mountID))
            {
                base.ShowRedPoint(true, DlgButton.RedPointType.Red);
            }
            else
            {
                base.ShowRedPoint(false, DlgButton.RedPointType.Red);
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounterForRedPoint != null && mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000f)))
        {
            
                CheckRedPoint();
            
            mCounterForRedPoint.Reset(false);
        }
    }
}
