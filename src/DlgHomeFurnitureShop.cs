/*
 * Builds the furniture shop panel as three linked lists: tabs, categories within the selected tab,
 * and furniture ids within the selected category. The data is a nested dictionary loaded once in
 * Init, keyed by tab index, then category key, and holding a list of furniture ids. Selecting a
 * tab fills the category list, and selecting a category fills the furniture list; the two
 * selection fields carry the current tab and category between these callbacks. Cells are bound in
 * shop mode, and picking a furniture hands its id to the home cell manager.
 */
using System.Collections.Generic;

public class DlgHomeFurnitureShop : DlgPanel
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
            bool isGetDiscarded = false;
            // The store panel loads the same list with true instead of false.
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
        // The tab position is used directly as the outer dictionary key, so a tab with no matching
        // key leaves the category list untouched.
        this.tabSelectIndex = index;

        if (this.shopDic != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null && typeView != null)
        {
            // Categories are shown in the order of the inner dictionary's keys.
            typeView.Init(this.shopDic[this.tabSelectIndex].Keys.Count, OnCreateTypeCell, OnSelectTypeCell);
            typeView.UpdateView(0);
        }
    }

    public void OnCreateTypeCell(DlgGridCell item, int index)
    {
        DlgHomeShopTypeCell shopTypeCell = item as DlgHomeShopTypeCell;
        // The cell index is a position in the category keys; the key found there is the category.
        if (shopTypeCell != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null)
        {
            List<int> list = new List<int>(this.shopDic[this.tabSelectIndex].Keys);

            if (list.Count > index && this.shopDic[this.tabSelectIndex][list[index]] != null)
            {
                List<uint> list2 = new List<uint>(this.shopDic[this.tabSelectIndex][list[index]]);
                // Passes a copy of the id list, so the cell cannot change the list held in
                // shopDic; true marks shop mode.
                shopTypeCell.Init(this.tabSelectIndex, list[index], list2, true);
            }
        }
    }

    public void OnSelectTypeCell(DlgGridCell cell, int index)
    {
        // The position is stored first and then replaced by the category key at that position,
        // e.g. keys [3, 7] and index 1 give 7. If the position is past the keys, the raw position
        // stays and is used as a key below.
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
        // Both selections must still resolve and the index must be inside the id list; otherwise
        // the cell is left unbound.
        if (this.shopDic != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null && this.shopDic[this.tabSelectIndex].ContainsKey(this.typeSelectIndex) && this.shopDic[this.tabSelectIndex][this.typeSelectIndex] != null && this.shopDic[this.tabSelectIndex][this.typeSelectIndex].Count > index && furCell != null)
        { 
            // true puts the cell in shop mode, which lets it show the compose red point.
            furCell.Init(this.shopDic[this.tabSelectIndex][this.typeSelectIndex][index],true);
        }
    }

    public void OnSelectfurnitureCell(DlgGridCell cell, int index)
    {
        if (this.shopDic != null && this.shopDic.ContainsKey(this.tabSelectIndex) && this.shopDic[this.tabSelectIndex] != null && this.shopDic[this.tabSelectIndex].ContainsKey(this.typeSelectIndex) && this.shopDic[this.tabSelectIndex][this.typeSelectIndex] != null && this.shopDic[this.tabSelectIndex][this.typeSelectIndex].Count > index)
        {
            uint selectTid = this.shopDic[this.tabSelectIndex][this.typeSelectIndex][index];
            if (UEGlobal.GetHomeCellMan() != null)
            {
                // true is the shop flag; the store panel passes false.
                UEGlobal.GetHomeCellMan().OnSelectFurnitureCell(selectTid, true);
            }
        }
    }


}
