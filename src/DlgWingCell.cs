/*
 * Draws one wing entry in a grid, choosing an unlocked or a locked layout from the WingCell data
 * and filling the wing's name and stage text from a matching entry in UIDataUtil.GetLstWing. Init
 * must run first: it stores the data and caches the host user's wing info, which the periodic
 * red-point check reads. Tick feeds frame time in milliseconds into a 500 ms counter, and each
 * time the counter fires the red point is recomputed from that cached info.
 */
using Games.LogicObj;
using UnityEngine;

public class DlgWingCell : DlgGridCell
{
    public GameObject UnlockObj;
    public GameObject LockObj;

    public UILabel UnlockItem;
    public UILabel LockItem;

    public UILabel UnlockLevelLabel;
    public UILabel LockLevelLabel;
    public GameObject Active;
    public WingCell mData;

    private UECounter mCounterForRedPoint = new UECounter();
    private UEHostWing mInfo;

    public DlgWingCell()
    {
        // The period is in milliseconds, matching the deltaTime * 1000 increments in Tick, so the
        // red point is rechecked roughly twice a second.
        mCounterForRedPoint.period = 500;
        mCounterForRedPoint.pause = false;
    }

    public void Init(int index, WingCell data)
    {
        mData = data;
        Index = index;
        if (data.isActive)
        {
            Active.gameObject.SetActive(true);
        }
        else
        {
            Active.gameObject.SetActive(false);
        }
        // A time-activated wing uses the unlocked layout even while its state is locked, so the
        // branch below only sees locked wings without time activation.
        if (data.state != WING_STATE.WING_STATE_LOCKED || data.isTimeActive)
        {
            if (LockObj != null)
            {
                LockObj.gameObject.SetActive(false);
            }
            if (UnlockObj != null)
            {
                UnlockObj.gameObject.SetActive(true);
            }
            if (UnlockItem != null && UnlockLevelLabel != null)
            {
                UnlockItem.text = data.name;
                var wings = UIDataUtil.GetLstWing();
                // Linear search by tid where the first match wins; for example, wingID 3 takes the
                // level of the entry with tid 3. With no match, the stage label keeps its previous
                // text.
                for (int i = 0; i < wings.Count; i++)
                {
                    if (wings[i].tid == data.wingID)
                    {
                        UnlockLevelLabel.text = UEHostWing.GetWingStageString(wings[i].level);
                        break;
                    }
                }
            }
        }
        else if (data.state == WING_STATE.WING_STATE_LOCKED)
        {
            if (UnlockObj != null)
            {
                UnlockObj.gameObject.SetActive(false);
            }
            if (LockObj != null)
            {
                LockObj.gameObject.SetActive(true);
            }
            if (LockItem != null)
            {
                LockItem.text = data.name;
            }
            if (LockLevelLabel != null)
            {
                var wings = UIDataUtil.GetLstWing();
                for (int i = 0; i < wings.Count; i++)
                {
                    if (wings[i].tid == data.wingID)
                    {
                        LockLevelLabel.text = UEHostWing.GetWingStageString(wings[i].level);
                        break;
                    }
                }
            }
            // Clears the active marker set at the top of Init, so a locked wing here does not show
            // as active.
            if (Active != null && !data.isTimeActive)
            {
                Active.SetActive(false);
            }
        }
        // Null when there is no host user, in which case CheckRedPoint returns at once.
        mInfo = UEGlobal.GetHostUser() != null ? UEGlobal.GetHostUser().HostWing : null;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounterForRedPoint != null)
        {
            // When IncCounter returns true, the red point is rechecked and the counter is
            // restarted with Reset(false).
            if (mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000f)))
            {
                CheckRedPoint();
                mCounterForRedPoint.Reset(false);
            }
        }
    }

    /// <summary>
    /// Yellow, for a wing that can be time-activated or unlocked, takes priority over red, for one
    /// that can be upgraded or broken through; otherwise the point is hidden. Before Init, mInfo is
    /// null, so mData is not read.
    /// </summary>
    void CheckRedPoint()
    {
        if (mInfo == null)
            return;
        if (mInfo.CanWingBeTimeActive((uint)mData.wingID) || mInfo.CanWingUnlock((uint)mData.wingID))
        {
            ShowRedPoint(true, DlgButton.RedPointType.Yellow);
            return;
        }
        else if (mInfo.CanWingUpgradeOrBreak((uint)mData.wingID))
        {
            ShowRedPoint(true, DlgButton.RedPointType.Red);
            return;
        }
        ShowRedPoint(false, DlgButton.RedPointType.Red);
    }
}
