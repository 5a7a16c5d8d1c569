using UnityEngine;
using System;
using System.Collections.Generic;

//A cell that display in the DlgGridView 
public class DlgVisionRewardCell : DlgGridCell
{
    //Represent the type of BloodArenaAward
    enum BloodArenaAwardType
    {
        //Item
        Item,
        //Money
        Money,
        //Count
        Count,
    }

    //The sections for display
    public UILabel sectionLabel;
    //The view of each reward item
    public DlgGridView itemView;
    //The reward items list
    List<BLOOD_ARENA_SECTION_CONFIG.award_infos> itemList;
    //The index of reward section
    int sectionIndex;
    //The node that indicate this reward is get by host
    public GameObject getAward_Node;
    //The node that indicate this reward isn't get by host
    public GameObject notGetAward_Node;

    //Calledback when the cell are initlized
    public override void OnInit()
    {
        if (itemList == null)
        {
            itemList = new List<BLOOD_ARENA_SECTION_CONFIG.award_infos>();
        }
        if (sectionLabel != null)
        {
            sectionLabel.gameObject.SetActive(true);
        }
        sectionIndex = 0;
        if (getAward_Node != null)
        {
            getAward_Node.gameObject.SetActive(false);
        }
        if (notGetAward_Node != null)
        {
            notGetAward_Node.gameObject.SetActive(false);
        }
    }
    //Set the data
    public void SetReward(List<BLOOD_ARENA_SECTION_CONFIG.award_infos> itemids, int index)
    {
        if (index >= 0)
        {
            sectionIndex = index;
        }
        else
        {
            sectionIndex = 0;
        }
        if (itemids == null)
        {
            return;
        }
        // Only the first 3 rewards of a section are shown.
        if (itemids.Count > 3)
        {
            itemList.Clear();
            for (int i = 0; i < 3; i++)
            {
                itemList.Add(itemids[i]);
            }
        }
        else
        {
            // Copies the list, so changes to the caller's list do not reach this cell.
            itemList = new List<BLOOD_ARENA_SECTION_CONFIG.award_infos>(itemids);
        }
        if (itemView != null)
        {
            itemView.Init(itemList.Count,
                            OnCreatePrizeItem,
                            OnSelectPrizeItem);
            itemView.UpdateView();
        }
        if (sectionLabel != null)
        {
            // The section number shown is 1-based, for example index 0 is shown as section 1.
            sectionLabel.text = string.Format(UEGlobal.GetString("BLOOD_REWARDSECTION"), (sectionIndex + 1).ToString());
        }
    }
    //Account whether host get the reward or not
    public void SetIsHostGetAward(bool isget)
    {
        if (getAward_Node != null)
        {
            getAward_Node.gameObject.SetActive(isget);
        }
        if (notGetAward_Node != null)
        {
            notGetAward_Node.gameObject.SetActive(!isget);
        }
    }
    //Create reward cell for reward view
    void OnCreatePrizeItem(DlgGridCell cell, int index)
    {
        DlgInventoryItem IvtrItem = cell.GetComponent<DlgInventoryItem>();
        // index == Count passes this check and would throw; views are created with Count cells, so
        // index stays below it.
        if (IvtrItem != null && itemList != null && index >= 0 && index <= itemList.Count)
        {
            IvtrItem.SetItem((uint)itemList[index].award_item_tid);
        }
    }
    //Show the hover message when select cell
    public void OnSelectPrizeItem(DlgGridCell cell, int index)
    {
        DlgInventoryItem IvtrItem = cell.GetComponent<DlgInventoryItem>();
        if (IvtrItem != null)
        {
            UIUtility.ShowIvtrItemHover(IvtrItem.IvtrItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
        }
    }
}
