/*
 * A recipe cell for one ingredient at position index of a furniture item. If the upgrade manager
 * reports the furniture can be upgraded, the item id and needed count come from the upgrade cost.
 * Otherwise they come from the config's mixture arrays. The cell then shows the item, copies its
 * icon onto TweenIcon, and shows the host's owned count against the needed count.
 */
using UnityEngine;

public class DlgHomeComposeCell : DlgGridCell {
    public DlgInventoryItem item;
	public UISprite TweenIcon;
	public UILabel needNum;
    public void Init(FURNITURE_CONFIG mConfig,int index)
    {
        // The mixture arrays are checked even when the values will come from the upgrade cost. An
        // index outside them, or a negative mixture id, leaves the cell untouched.
        if (mConfig == null || mConfig.mixture == null ||
            mConfig.mixture.Length <= index ||
            mConfig.mixture[index] < 0 ||
            mConfig.mixture_number == null ||
            mConfig.mixture_number.Length <= index)
        {
            return;
        }
        // These stay 0 when there is no upgrade manager or no matching cost entry. The item is
        // then set with id 0 and a need of 0.
        uint cur_itemid = 0;
        int  cur_number = 0;
        UEHomeFunitureUpgradeMan upgradeMan = UEGlobal.GetHomeFunitureUpgradeMan();
        if (upgradeMan != null)
        {
            if (upgradeMan.CanUpgradeBase(mConfig.id))
            {
                FURNITURE_UPGRADE_CONFIG.UpgradeConfig.FurnitureCost cost = upgradeMan.GetUpgradeCost(mConfig.id);
                if (cost != null)
                {
                    if (index < cost.cost.Length)
                    {
                        cur_itemid = cost.cost[index].tid;
                        cur_number = cost.cost[index].count;
                    }
                }
            }
            else
            {
                cur_itemid = (uint)mConfig.mixture[index];
                cur_number = mConfig.mixture_number[index];
            }
        }
        if (item != null)
        {
            item.SetItem(cur_itemid);
            if (item.IvtrItem != null)
            {
				if(TweenIcon != null)
				{
					UEUITools.SetSpriteName(TweenIcon,item.IvtrItem.GetIconName());
				}
				if(needNum != null )
				{
                    if (UEGlobal.GetHostPackSet() != null)
                    {
                        int num = UEGlobal.GetHostPackSet().GetItemNum(item.IvtrItem.Tid);
                        needNum.text = num + "/" + cur_number;
                        // Owning 3 of 5 shows "3/5" in red. Owning 5 or more shows green, for
                        // example "6/5".
                        needNum.color = num < cur_number ? Color.red : Color.green;
                    }
				}
            }
        }
    }

}
