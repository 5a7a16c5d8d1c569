/*
 * Folding list row for one home gift bag type. It sets the bag icon, name and count, fetches the
 * bag's item ids from the homeland manager by type and isHost, and shows them in a grid. Each grid
 * cell displays one item and opens that item's hover when selected.
 */
using System;
using System.Collections.Generic;

public class DlghomeBoardGiftCell : DlgFoldingScrollCell
{
    public UISprite sprite;
    public UILabel nameLabel;
    public UILabel countLabel;
    public DlgGridView dlgGridView;

    public string Home_low_bag_ico = "Home_low_bag_ico";
    public string Home_middle_bag_ico = "Home_middle_bag_ico";
    public string Home_best_bag_ico = "Home_best_bag_ico";
    private List<uint> mInfos = new List<uint>();

    public DlghomeBoardGiftCell()
        : base()
    {
    }

    public void Init(int num, HOME_VISIT_CONFIG.GIFT_BAG_TYPE type,bool isHost)
    {
        if (null != sprite)
        {
            string icoName =string.Empty;
            // High, Middle and Low map to the best, middle and low bag icons.
            switch (type)
            {
                case HOME_VISIT_CONFIG.GIFT_BAG_TYPE.High:
                {
                     icoName = Home_best_bag_ico;
                }break;
                case HOME_VISIT_CONFIG.GIFT_BAG_TYPE.Middle:
                {
                     icoName = Home_middle_bag_ico;
                }break;
                case HOME_VISIT_CONFIG.GIFT_BAG_TYPE.Low:
                {
                     icoName = Home_low_bag_ico;
                }break;
            }

            UEUITools.SetSpriteName(sprite,icoName, UEUITools.SpriteSetType.None);
        }
        if (null != nameLabel)
        {
            // The name key ends in the type's numeric value.
            nameLabel.text = UEGlobal.GetString("HOME_BOARD_GIFTBAG_" + (int)type);
        }
        if (null != countLabel)
        {
            countLabel.text = num.ToString();
        }

        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        if (homeMan != null)
        {
            // With no homeland manager the previous list is kept; it starts empty.
            mInfos = homeMan.GetHomeGiftBagItemByType(type,isHost);
        }
        if (null != dlgGridView)
        {
            // The grid count follows the list, and both callbacks still check the index against
            // the list's length.
            dlgGridView.Init(mInfos.Count, CellCreate, OnSelectCell);
            dlgGridView.UpdateView(-1);
        }
    }

    private void CellCreate(DlgGridCell cell, int index)
    {
        DlgInventoryItem inventoryItem = cell.GetCellComponent<DlgInventoryItem>(0);
        if (null != inventoryItem && index < mInfos.Count)
        {
            inventoryItem.SetItem(mInfos[index]);
        }
    }

    public void OnSelectCell(DlgGridCell cell, int index)
    {
        if (index < mInfos.Count)
        {
            // The hover is opened for the item id at that index.
            UIUtility.ShowIvtrItemHover(mInfos[index], DlgEquipHover.From.Other);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mInfos = null;
    }
}
