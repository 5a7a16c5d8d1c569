/*
 * Drives one cell of a mount grid. Init copies a MountCell's flags into the view: it sets the
 * active marker, then shows either the unlocked name with a level caption or the locked name. Tick
 * polls a counter on each frame, and each time the counter fires, CheckRedPoint asks the host
 * user's mount data which badge, if any, the cell should carry. CheckRedPoint reads the mountID
 * that Init stored, so Init has to run before the first check.
 */
using UnityEngine;

/// <summary>
/// 坐骑项GUI
/// </summary>
public class DlgMountCell : DlgGridCell
{
    /// <summary>
    /// 解锁后坐骑名字
    /// </summary>
    public UILabel UnlockItem;
    /// <summary>
    /// 解锁前坐骑名字
    /// </summary>
    public UILabel LockItem;
    /// <summary>
    /// 坐骑等级
    /// </summary>
    public UILabel Level;
    /// <summary>
    /// 激活坐骑opject
    /// </summary>
    public GameObject Active;

    /// <summary>
    /// Spaces out red point checks. Its period of 500 is compared against the milliseconds that
    /// Tick adds each frame (deltaTime × 1000), so a check comes due after about 500 ms of frames
    /// rather than on every frame.
    /// </summary>
    private UECounter mCounterForRedPoint;

    //初始化传入数据
    private MountCell mData;
    /// <summary>
    /// 初始化坐骑项GUI 
    /// </summary>
    public DlgMountCell()
    {
        mCounterForRedPoint = new UECounter();
        mCounterForRedPoint.period = 500;
        mCounterForRedPoint.pause = false;
    }

    public void Init(int index, MountCell data)
    {
        mData = data;
        Index = index;
        if(data.isActive)
        {
            Active.gameObject.SetActive(true);
        }
        else
        {
            Active.gameObject.SetActive(false);
        }
        // A time-active mount is shown as unlocked even when islock is set. Only a mount that is
        // locked and not time-active falls through to the locked branch.
        if (!data.islock || data.isTimeActive)
        {
            if (LockItem != null)//隐藏锁状态的坐骑名字
            {
                LockItem.gameObject.SetActive(false);
            }

            if(UnlockItem != null)//显示未锁状态的坐骑名字
            {
                UnlockItem.gameObject.SetActive(true);
                UnlockItem.text = data.name;
            }

            if (Level != null)//显示等级
            {
                // Level 0 clears the caption. Otherwise a mount below max stage shows the
                // MOUNT_LEVEL pattern filled with data.level, and a max-stage mount shows
                // MOUNT_LEVELFULL with no number.
                if (data.level == 0)
                {
                    Level.text = string.Empty;
                }
                else
                {
                    if (!data.isMaxStage)
                    {
                        Level.text = string.Format(UEGlobal.GetString("MOUNT_LEVEL"), data.level);
                    }
                    else
                    {
                        Level.text = UEGlobal.GetString("MOUNT_LEVELFULL");
                    }
                }
            }
        }
        else
            if (data.islock)
            {
                // In the locked branch, the locked label takes the name and the level label is
                // left as it was. This branch needs isTimeActive to be false, so Active ends up
                // hidden here.
                if (UnlockItem != null)
                {
                    UnlockItem.gameObject.SetActive(false);
                }

                if (LockItem != null)
                {
                    LockItem.gameObject.SetActive(true);
                }

                if(LockItem != null)
                {
                    LockItem.text = data.name;
                }

                if(Active != null)
                {
                    if(!data.isTimeActive)//是否为限时坐骑：是激活显示所有限时坐骑 否则关闭激活状态
                    {
                        Active.SetActive(false);
                    }
                }
            }
    }

    void CheckRedPoint()
    {
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if(hostUser == null)
        {
            return;
        }

        UEHostMount hostMount = hostUser.HostMount;
        if(hostMount == null)
        {
            return;
        }

        // The checks run in priority order and the first match wins. Time-activation or unlock
        // gives a yellow badge. A full mount gives yellow only if the unlock level is reached and
        // a free mount lottery is available; otherwise the badge is left unchanged and the later
        // checks are skipped. An upgrade or an empty slot that can be filled gives red. Anything
        // else hides the badge.
        if (hostMount.CanMountBeTimeActive(mData.mountID))
        {
            ShowRedPoint(true, DlgButton.RedPointType.Yellow);
        }
        else
        if (hostMount.CanMountUnlock(mData.mountID))
        {
            ShowRedPoint(true, DlgButton.RedPointType.Yellow);
        }
        else
        if(hostMount.IsFullMount(hostMount.GetUnlockMountInfo(mData.mountID)))
        {
            SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
            if (config != null && config.mount_equip_unlock_level <= UEGlobal.GetHostPlayerLevel() && UEGlobal.GetLottery().CanFreeLotteryMount())
            {
                ShowRedPoint(true, DlgButton.RedPointType.Yellow);
            }
        }
        else
        if(hostMount.CanMountBeUpgraded(mData.mountID))
        {
            ShowRedPoint(true, DlgButton.RedPointType.Red);
        }
        else
            if (hostMount.HaveEmptySlotAndCanEquip(mData.mountID))
            {
                ShowRedPoint(true, DlgButton.RedPointType.Red);
            }
            else
            {
                ShowRedPoint(false, DlgButton.RedPointType.Red);
            }
    }

    //////////////////////////////////////////////////////////////////////////
    // Tick
    protected override void Tick()
    {
        base.Tick();

        // Resetting after each check restarts the count, so the next check waits a whole period
        // again.
        if (mCounterForRedPoint != null)
            if(mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000)))
            {
                CheckRedPoint();
                mCounterForRedPoint.Reset(); 
            }
    }
}
