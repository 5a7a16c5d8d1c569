/*
 * Builds the furniture store panel with the same tab, category and furniture chain as the shop
 * panel, on a nested dictionary keyed by tab index and category key and holding furniture ids. It
 * loads that dictionary with the flag true and binds its category and furniture cells with false,
 * so furniture cells never show the compose red point. The tab and category selection fields are
 * shared by the callbacks, which run in the order tab, category, furniture. Picking a furniture
 * that cannot be put in the current house may swap its id for the one in its upgrade info before
 * it reaches the home cell manager.
 */
using System.Collections.Generic;

public class DlgHomeFurnitureStore : DlgPanel
{
    public enum TabType
    {
        FURNITURE_NORMAL,
        FURNITURE_SPECIAL,
        COUNT
    }

    public DlgTabView tabView;
    public DlgScrollView typeView;
    public DlgScrollView furnitureView;

    private int tabSelectIndex;
    private int typeSelectIndex;

    /// <summary>
    /// Outer key is the tab index, inner key the category. Init replaces this with the homeland
    /// manager's list, which may be null, so the callbacks check for null.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<uint>>> shopDic = new Dictionary<int, Dictionary<int, List<uint>>>();

    public void Init()
    {
        UEHomeLandMan qLandMan = UEGlobal.GetHomelandMan();
        if (qLandMan != null)
        {
            // The shop panel passes false here for the same list.
            bool isGetDiscarded = true;
            this.shopDic = qLandMan.GetShopList(isGetDiscarded);
        }

        if (tabView != null)
        {
            // One label per tab: with COUNT at 2 this reads the strings HOME_FURNITURE_0 and
            // HOME_FURNITURE_1.
            string[] typeStrings = new string[(int)TabType.COUNT];
            for (int i = 0; i < typeStrings.Length; i++)
            {
                typeStrings[i] = UEGlobal.GetString("HOME_FURNITURE_" + i);
            }
            tabView.Init(typeStrings, SelectTabBack);
            tabView.UpdateView(0);
        }
    }

    private void SelectTabBack(DlgGridCell cell, int index)
    {
        // The tab position is the outer dictionary key; a tab with no matching key leaves the
        // category list as it was.
        this.tabSelectIndex = index;

        if (this.shopDic != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null && typeView != null)
        {
            typeView.Init(this.shopDic[this.tabSelectIndex].Keys.Count, OnCreateTypeCell, OnSelectTypeCell);
            typeView.UpdateView(0);
        }
    }

    public void OnCreateTypeCell(DlgGridCell item, int index)
    {
        DlgHomeShopTypeCell shopTypeCell = item as DlgHomeShopTypeCell;
        if (shopTypeCell != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null)
        {
            // Category order follows the inner dictionary's key order, and the cell position picks
            // the key.
            List<int> list = new List<int>(this.shopDic[this.tabSelectIndex].Keys);

            if (list.Count > index && this.shopDic[this.tabSelectIndex][list[index]] != null)
            {
                List<uint> list2 = new List<uint>(this.shopDic[this.tabSelectIndex][list[index]]);
                // A copy of the id list is passed, so the cell cannot alter shopDic; false marks
                // store mode.
                shopTypeCell.Init(this.tabSelectIndex, list[index], list2,false);
            }
        }
    }

    public void OnSelectTypeCell(DlgGridCell cell, int index)
    {
        // The position is replaced by the category key at that position, e.g. keys [3, 7] and
        // index 1 give 7. A position past the keys stays as it is and is tried as a key below.
        this.typeSelectIndex = index;
        if (this.shopDic != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null)
        {
            List<int> typeKeys = new List<int>(this.shopDic[this.tabSelectIndex].Keys);
            if (typeKeys.Count > index)
            {
                this.typeSelectIndex = typeKeys[index];
            }
        }
        if (this.shopDic != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null && this.shopDic[this.tabSelectIndex].ContainsKey(this.typeSelectIndex) && this.shopDic[this.tabSelectIndex][this.typeSelectIndex] != null && furnitureView != null)
        {
            furnitureView.Init(this.shopDic[this.tabSelectIndex][this.typeSelectIndex].Count, OnCreatefurnitureCell, OnSelectfurnitureCell);
            furnitureView.UpdateView(-1);
        }
    }

    public void OnCreatefurnitureCell(DlgGridCell item, int index)
    {
        DlgHomeFurnitureCell furCell = item as DlgHomeFurnitureCell;
        if (this.shopDic != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null && this.shopDic[this.tabSelectIndex].ContainsKey(this.typeSelectIndex) && this.shopDic[this.tabSelectIndex][this.typeSelectIndex] != null && this.shopDic[this.tabSelectIndex][this.typeSelectIndex].Count > index && furCell != null)
        {
            // false makes the cell skip the compose red point, so it sets one only when its base
            // can be upgraded.
            furCell.Init(this.shopDic[this.tabSelectIndex][this.typeSelectIndex][index],false);
        }
    }

    public void OnSelectfurnitureCell(DlgGridCell cell, int index)
    {
        if (this.shopDic != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null && this.shopDic[this.tabSelectIndex].ContainsKey(this.typeSelectIndex) && this.shopDic[this.tabSelectIndex][this.typeSelectIndex] != null && this.shopDic[this.tabSelectIndex][this.typeSelectIndex].Count > index)
        {
            uint selectTid = this.shopDic[this.tabSelectIndex][this.typeSelectIndex][index];
            if (UEGlobal.GetHomeCellMan() != null)
            {
                // Only an id that cannot be put in the current house is considered for
                // substitution; placeable ids pass through unchanged.
                if (!UEGlobal.GetHomeCellMan().CanPutFurnitureInCurrentHouse(selectTid))
                {
                    UEHomeFunitureUpgradeMan upgradeMan = UEGlobal.GetHomeFunitureUpgradeMan();
                    if (upgradeMan != null)
                    {
                        if (upgradeMan.CanUpgradeBase(selectTid))
                        {
                           // Example: selected id A fails placement, CanUpgradeBase(A) is true and
                           // its upgrade info names furniture B, so B is passed on. With no
                           // upgrade info, or no base upgrade, A is kept.
                           FURNITURE_UPGRADE_CONFIG.UpgradeConfig upInfo =  upgradeMan.GetUpgradeInfoByTid(selectTid);
                           if (upInfo != null)
                           {
                               selectTid = upInfo.furniture;
                           }
                        }
                    }
                }

                // false is the store flag; the shop panel passes true.
                UEGlobal.GetHomeCellMan().OnSelectFurnitureCell(selectTid, false);
            }
        }
    }


}
