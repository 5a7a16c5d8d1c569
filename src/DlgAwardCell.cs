/*
 * Fills one reward slot: diamonds, bound diamonds, money, an item, achievement points, experience
 * or vitality. Non-item types set a fixed icon and then run a shared tail that hides the item
 * view, shows the count and colours the frame. Items go to itemCell when it exists, or are drawn
 * on the plain icon, and return before that tail. Clicking the cell shows an item hover only for
 * item rewards.
 */
using UnityEngine;

// 奖励物品通用格子
public class DlgAwardCell : DlgGridCell
{
    public UISprite IconSprite;     // 图标
    public UILabel CountLabel;      // 数量
    public UISprite FrameSprite;    // 边框
    public UILabel NameLabel;       // 名称

    AwardType mType;                // 奖励物品类型
    uint mItemTid = 0;              // 物品ID
    long mCount = 0;                // 数量

    public DlgInventoryItem itemCell;
    public GameObject itemObject;

    // 初始化非道具类型的奖励
    public void InitAward(AwardType type, long count, uint itemTid = 0)
    {
        // The type and Tid are stored for the hover shown on click.
        mType = type;
        mCount = count;
        mItemTid = itemTid;

        Show(true);

        switch (type)
        {
            case AwardType.BindCash:    // 绑钻
                SetSprite(UIAtlasMan.AtlasType.Item, "Item_Diamond_Blue");
                SetName(UEGlobal.GetString("CASH"));
                break;
            case AwardType.Cash:    // 钻石
                SetSprite(UIAtlasMan.AtlasType.Item, "Item_Diamond_Gold");
                SetName(UEGlobal.GetString("CASH"));
                break;
            case AwardType.Money:   // 金钱
                SetSprite(UIAtlasMan.AtlasType.Item, "Gold");
                SetName(UEGlobal.GetString("MONEY"));
                break;
            case AwardType.Item:    // 道具类型，用这种物品实例
                UEIvtrItem ivtrItem = UEDataUtil.GetIvrtInfo(itemTid);
                // An unknown Tid returns after Show(true) without changing the icon, name or
                // count.
                if (ivtrItem == null)
                {
                    return;
                }
                if (itemCell == null)
                {
                    if (itemObject != null)
                    {
                        itemObject.SetActive(false);
                    }
                    SetSprite(UIAtlasMan.AtlasType.Item, ivtrItem.GetIconName());
                    if (FrameSprite != null)
                    {
                        FrameSprite.color = UEUtility.GetQualityColor32(ivtrItem.Quality);
                    }
                    SetName(ivtrItem.GetNameWithColor());
                }
                else
                {
                    if (itemObject != null)
                    {
                        itemObject.SetActive(true);
                    }
                    itemCell.SetItem(ivtrItem);
                }
                
                if (CountLabel != null)
                {
                    // The count is shown only when it is above 1, so a single reward shows no
                    // number.
                    CountLabel.text = (count > 1) ? count.ToString() : string.Empty;
                    CountLabel.active = true;
                }
                // Returns so the shared tail below does not hide itemObject or overwrite the frame
                // colour taken from the item's quality.
                return;
            case AwardType.AchievementPoint:
                // These three types set only the icon, so the name label keeps its previous text.
                SetSprite(UIAtlasMan.AtlasType.Item, "Item_Achievementnum");
                break;
            case AwardType.Exp:
                SetSprite(UIAtlasMan.AtlasType.Item, "EXP");
                break;
            case AwardType.Vitality:
                SetSprite(UIAtlasMan.AtlasType.Item, "Item_Strengthpoint");
                break;
            default:
                // An unlisted type hides the cell, but execution still goes on into the tail
                // below.
                Hide();
                break;
        }

        // 重置条件使用的物品
        if (itemObject != null)
        {
            itemObject.SetActive(false);
        }
        if (CountLabel != null)
        {
            CountLabel.text = (count > 1) ? count.ToString() : string.Empty;
            CountLabel.active = true;
        }
        if (FrameSprite != null)
        {
            // Every non-item reward gets the same fixed frame colour, taken from quality value 4.
            FrameSprite.color = UEUtility.GetQualityColor32(4);
            FrameSprite.active = true;
        }
    }

    void SetSprite(UIAtlasMan.AtlasType atlasType, string spriteName)
    {
        if (IconSprite != null)
        {
            UEUITools.SetSpriteName(IconSprite, spriteName);
        }
    }

    void SetName(string name)
    {
        if (NameLabel != null)
        {
            NameLabel.text = name;
        }
    }

    // 重载 物品被点击
    protected override void OnClick()
    {
        base.OnClick();
        ShowAwardHover();
    }
    public void ShowAwardHover()
    {
        // Other reward types show nothing on click.
        if (mType == AwardType.Item)
        {
            UIUtility.ShowIvtrItemHover(mItemTid, DlgEquipHover.From.Other);
        }
    }
}
