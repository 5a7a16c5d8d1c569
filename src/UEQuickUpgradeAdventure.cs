/*
 * Holds one adventure task ID and turns it into a shortcut entry. The ID is stored by SetData and
 * reported by GetID. CanShow hides the entry below a configured player level, or when the task
 * manager no longer lists the task as active. SetContent marks the entry with a white star when
 * the ID matches an adventure's simple ID, or a gold star when it matches its hard ID. DoAction
 * opens the adventure dialog on its adventure tab and focuses the level view on the task. SetData
 * must run first, because every other method reads taskID.
 */
using System.Collections.Generic;
using UnityEngine;

public class UEQuickUpgradeAdventure : UEQuickActionBase
{
    public uint taskID;
    public UEQuickUpgradeAdventure(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.UPGRADE_ADVENTURE, quickActionMan)
    {
    }

    public override void SetData(object data)
    {
        // This is an unboxing cast, so data must be a boxed uint; a boxed int or null throws
        // instead of converting.
        taskID = (uint)data;
    }

    public override void DoAction()
    {
        DlgAdventureMain adventure = UEGlobal.GetUIMan().OpenDialog<DlgAdventureMain>(false);
        if (adventure != null)
        {
            adventure.OpenSubPanel(DlgAdventureMain.TabType.ADVENTURE);
            // The level dialog is looked up only after the tab switch; if it is not found, the
            // adventure dialog stays open on that tab without focusing any task.
            DlgAdventureLevel adventureLevel = UEGlobal.GetUIMan().GetDialog<DlgAdventureLevel>();
            if (adventureLevel != null)
            {
                adventureLevel.FocusOnTask(taskID);
            }
        }
    }

    public override void SetContent(GameObject obj)
    {
        base.SetContent(obj);
        List<UIDataAdventure> lstAdventure = UIDataUtil.GetLstAdventure();
        if (lstAdventure != null && obj != null)
        {
            // The stars are found by child name, and a missing one is simply skipped while the
            // other is still toggled.
            Transform white = obj.transform.FindChild("WhiteStar");
            Transform gold = obj.transform.FindChild("GoldStar");
            for (int i = 0; i < lstAdventure.Count; i++)
            {
                // In each entry simple_id is checked before hard_id, and the first matching entry
                // wins; if no entry matches, both stars keep their previous state.
                if (lstAdventure[i].simple_id == taskID)
                {
                    if (white != null)
                    {
                        white.gameObject.SetActive(true);
                    }
                    if (gold != null)
                    {
                        gold.gameObject.SetActive(false);
                    }
                    return;
                }
                else if (lstAdventure[i].hard_id == taskID)
                {
                    if (white != null)
                    {
                        white.gameObject.SetActive(false);
                    }
                    if (gold != null)
                    {
                        gold.gameObject.SetActive(true);
                    }
                    return;
                }
            }
        }
    }

    public override uint GetID()
    {
        return taskID;
    }

    public override bool CanShow()
    {
        // Example: a threshold of 30 and a player at level 25 hides the entry; if the config or
        // host player is missing, the level gate is skipped entirely.
        if (UEDataUtil.GetSpecialIDConfig() != null
            && UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Level < UEDataUtil.GetSpecialIDConfig().quick_action_lvl_upgrade_adventure)
        {
            return false;
        }

        UEHostTask HostTask = UEGlobal.GetHostTaskMan();
        // A missing task manager lets the entry show; only an existing manager that lacks the
        // active task hides it.
        if (HostTask != null && HostTask.GetActiveTaskByID(taskID) == null)
        {
            return false;
        }
        return true;
    }
}
