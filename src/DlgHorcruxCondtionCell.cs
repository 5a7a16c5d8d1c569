/*
 * Fills one unlock-condition row. SetInfo reads the condition's progress and total, then shows an
 * item icon with a hover button, a task text, or a horcrux-count text, depending on the condition
 * type. It writes the progress figure in every case.
 */
using UnityEngine;

public class DlgHorcruxCondtionCell : DlgGridCell 
{
    public DlgInventoryItem NeedItem;
    public DlgButton ItemBtn;
    public UILabel DescLabel;
    public UILabel NumLabel;

    private UnLockCondition mUnlockCondition;

    public void SetInfo(UnLockCondition unlockCondition)
    {
        mUnlockCondition = unlockCondition;
        int progress = 0;
        int total = 0;
        // Both values start at 0, so the row reads 0/0 if GetProgress leaves them unchanged.
        unlockCondition.GetProgress(ref progress, ref total);

        //不同类型的解锁条件更新UI
        switch (mUnlockCondition.UType)
        {
            case UEHostHorcrux.UnlockConditionType.item:
                if (NeedItem != null)
                {
                    NeedItem.gameObject.SetActive(true);
                    NeedItem.SetItem(unlockCondition.ItemId);
                }
                if (ItemBtn != null)
                {
                    ItemBtn.Show();
                    // The handler reads mUnlockCondition, so a reused cell shows the item of its
                    // latest condition.
                    ItemBtn.SetOnClickCallback(ItemBtnOnClick);
                }
                if (DescLabel != null)
                {
                    DescLabel.text = string.Empty;
                }
                break;
            case UEHostHorcrux.UnlockConditionType.task:
                if (NeedItem != null)
                {
                    NeedItem.gameObject.SetActive(false);
                }                    
                if(ItemBtn != null)
                {
                    ItemBtn.Hide();
                }
                if(DescLabel != null)
                {
                    DescLabel.text = UEGlobal.GetDataMan().GetTextByID(unlockCondition.TaskDesc);
                }
                // With the debug showID flag set, the task id is appended to the description.
                if (UEGlobal.GetConfig().DebugSet.showID)
                {
                    DescLabel.text += unlockCondition.TaskId;
                }
                break;
            case UEHostHorcrux.UnlockConditionType.horcruxNum:
                if (NeedItem != null)
                {
                    NeedItem.gameObject.SetActive(false);
                }
                if (ItemBtn != null)
                {
                    ItemBtn.Hide();
                }
                if (DescLabel != null)
                {
                    DescLabel.text = UEGlobal.GetString("HORCRUX_CONDITION_NUM");
                }
                break;

        }

        // A type outside the three cases leaves the icon, button and text as they were, but the
        // count is still written; for example, progress 2 of total 3 shows 2/3.
        if (NumLabel != null)
        {
            NumLabel.text = progress + "/" + total;

        }

    }

    private void ItemBtnOnClick()
    {
        if(mUnlockCondition!=null)
        {
            UIUtility.ShowIvtrItemHover(mUnlockCondition.ItemId, DlgEquipHover.From.Other);
        }
    }   

}
