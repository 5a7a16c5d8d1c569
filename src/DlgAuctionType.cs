/*
 * Holds one auction category entry. InitInfo resolves the category's three type codes, replacing
 * any -1 with the host player's profession. Select writes those codes into the auction manager as
 * the current search category, goes back to the first page and starts a condition search.
 */
using UnityEngine;

// 拍卖行类型
public class DlgAuctionType : MonoBehaviour
{
    public UILabel TypeNameLabel;                            // 类型名
    // 通过这3个type参数搜索具体类型的物品
    int AuctionType0;
    int AuctionType1;
    int AuctionType2;

    // 从UIDataAuctionType初始化物品类型
    // -1代表通用类型专职，需要替换成真正的职业代码编号
    public void InitInfo(UIDataAuctionType typeInfo)
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // Without a host player nothing is set, and the three codes keep their earlier values (0
        // on a fresh instance).
        if (hostPlayer == null)
        {
            return;
        }

        // type1 
        if (typeInfo.type1 == -1)
        {
            // For example, type1 = -1 with profession 3 stores 3. Any other value is copied
            // unchanged; the two blocks below follow the same rule.
            AuctionType0 = hostPlayer.Profession;
        }
        else
        {
            AuctionType0 = typeInfo.type1;
        }

        // type2
        if (typeInfo.type2 == -1)
        {
            AuctionType1 = hostPlayer.Profession;
        }
        else
        {
            AuctionType1 = typeInfo.type2;
        }

        // type3 
        if (typeInfo.type3 == -1)
        {
            AuctionType2 = hostPlayer.Profession;
        }
        else
        {
            AuctionType2 = typeInfo.type3;
        }

        // 初始化名称
        if (TypeNameLabel != null)
        {
            TypeNameLabel.text = typeInfo.name;
        }
    }

    // 搜索拍卖类型
    public void Select()
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            // 设置搜索条件
            auctionMan.CurMainType = AuctionType0;
            auctionMan.CurSubType = AuctionType1;
            auctionMan.CurLeafType = AuctionType2;
            // The page goes back to 0 so the new category's results start from the beginning.
            auctionMan.CurPage = 0;
            auctionMan.CurSearchType = UEAuctionMan.SearchType.Condition;
            // 真正搜索
            auctionMan.AuctionSearch();
        }
    }

}
