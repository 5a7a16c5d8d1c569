/*
 * Renders one horcrux entry in a grid: its name, whether it is locked or unlocked, its stage or a
 * full-level label, and a marker when it is the active one. Init stores the data, fills the names
 * and calls RefreshHorState, which caches the manager and unlock info. Tick then uses that cached
 * state every 500 ms. It sets a red point when a break or upgrade is possible, or a yellow point
 * when a locked entry meets all its unlock conditions.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgHorcruxCell : DlgGridCell
{
    public GameObject ActiveNode;
    public GameObject UnlockNode;
    public UILabel UnlockNameLabel;
    public UILabel UnlockLVLabel;

    public GameObject LockNode;
    public UILabel LockNameLabel;

    private UIDataHorcrux mDataHorcrux;
    private UECounter mCounter;

    private UnlockHorInfo mUnlockInfo;
    private UEHostHorcrux mHorMan;
    public void Init(UIDataHorcrux horConfig)
    {
        mDataHorcrux = horConfig;
        if (mDataHorcrux == null)
        {
            return;
        }

        if(UnlockNameLabel != null)
        {
            UnlockNameLabel.text = horConfig.name;
        }

        if(LockNameLabel != null)
        {
            LockNameLabel.text = horConfig.name;
        }

        RefreshHorState();

        // Created after the first RefreshHorState, so Tick does nothing until Init has run.
        mCounter = new UECounter();
        mCounter.period = 500;
    }

    public void RefreshHorState()
    {
        if (mDataHorcrux == null)
        {
            return;
        }

        // The manager is fetched again on every refresh and kept for Tick's unlock-condition
        // check.
        mHorMan = UEGlobal.GetHostHorcruxMan();
        if (mHorMan == null)
        {
            return;
        }

        HORCRUX_CONFIG config = UEHostHorcrux.GetHorcruxConfig(mDataHorcrux.tid);

        if (config == null)
        {
            return;
        }

        mUnlockInfo = mHorMan.GetUnlockHorInfoById(mDataHorcrux.tid);
        // No unlock info means the entry is locked, so only LockNode is shown.
        if(mUnlockInfo == null)
        {
            if (ActiveNode != null)
            {
                ActiveNode.SetActive(false);
            }          


            if (UnlockNode != null)
            {
                UnlockNode.SetActive(false);
            }

            if (LockNode != null)
            {
                LockNode.SetActive(true);
            }

        }
        else
        {
            if (LockNode != null)
            {
                LockNode.SetActive(false);
            }

            if (ActiveNode != null)
            {
                // The active marker shows only when the manager's active id equals this entry's
                // tid.
                ActiveNode.SetActive(mHorMan.GetActiveHorcruxId()==mDataHorcrux.tid);
            }

            if (UnlockNode != null)
            {
                UnlockNode.SetActive(true);
            }

            if (UnlockLVLabel != null)
            {
                // At the Max stage type, the full-level text replaces the stage number.
                if (mUnlockInfo.GetStageType() == UEHostHorcrux.HorcruxStageType.Max)
                {
                    UnlockLVLabel.text = UEGlobal.GetString("MOUNT_LEVELFULL");
                }
                else
                {
                    UnlockLVLabel.text = string.Format(UEGlobal.GetString("MOUNT_LEVEL"), mUnlockInfo.HorcruxStage);
                }
            }
        }
    }

    public uint GetHorId()
    {
        if (mDataHorcrux != null)
        {
            return mDataHorcrux.tid;
        }

        // 0 stands for a cell that has no data.
        return 0;
    }

    public UIDataHorcrux GetUIData()
    {
        return mDataHorcrux;
    }

    protected override void Tick()
    {
        base.Tick();

        uint delta = (uint)(Time.deltaTime * 1000);
        if (mCounter != null)
        {
            if (mCounter.IncCounter(delta))
            {
                mCounter.Reset(false);

                if (mUnlockInfo != null)
                {
                    // The point comes from mUnlockInfo cached at the last RefreshHorState, not
                    // from a fresh lookup.
                    if (mUnlockInfo.CheckBreak(false) || mUnlockInfo.CheckUpgrade(false))
                    {
                        ShowRedPoint(true, DlgButton.RedPointType.Red);
                    }
                    else
                    {
                        ShowRedPoint(false, DlgButton.RedPointType.Red);
                    }
                }
                else if (mHorMan != null)
                {
                    List<UnLockCondition> conditions = mHorMan.GetUnlockCondition(mDataHorcrux.tid);
                    // Starts true, so an empty condition list counts as unlockable and lights the
                    // yellow point.
                    bool canUnlock = true;
                    for(int i = 0; i < conditions.Count; i++)
                    {
                        if (!conditions[i].CanActive())
                        {
                            canUnlock = false;
                            break;
                        }
                    }
                    ShowRedPoint(canUnlock, DlgButton.RedPointType.Yellow);
                }

            }
        }
    }
}
