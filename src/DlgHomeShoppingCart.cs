/*
 * Shows the home-decoration shopping cart: the furniture waiting to be bought, plus home-coin and
 * cash totals whose colors show whether the player can pay. OnInit wires the buy-all button and
 * then calls Refresh. Refresh loads the preview furniture ids into infos, sizes the scroll view
 * from the furniture manager's count, and lets CellCreate hand each id to a row. Buying all sends
 * one purchase command and then removes the bought entries from the furniture manager. Rows reach
 * this dialog through GetCellByFurnitureMid and PlayTweenByMid, and a row's delete button calls
 * Refresh here.
 */
using UnityEngine;
using System.Collections.Generic;
using GNET;

/// <summary>
/// 家园装饰购物车主控制器
/// </summary>
public class DlgHomeShoppingCart : DlgPanel
{
    /// <summary>
    /// 家园货币
    /// </summary>
    public UILabel homeCoinLabel;

    /// <summary>
    /// 元宝
    /// </summary>
    public UILabel cashLabel;

    /// <summary>
    /// 全部购买按钮
    /// </summary>
    public DlgButton buyAllBtn;

    /// <summary>
    /// 滚动列表
    /// </summary>
    public DlgScrollView ScrollView;

    /// <summary>
    /// 格子的最后格子内容，存储家具地址
    /// </summary>
    List<int> infos;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void  OnInit()
    {
        base.OnInit();
        if (this.buyAllBtn != null)
        {
            buyAllBtn.SetOnClickCallback(buyAllBtnOnclick);
        }
        Refresh();
    }

    /// <summary>
    /// 购买所有按钮的处理
    /// </summary>
    public void buyAllBtnOnclick()
    {
        UEHomeFurnitureMan man = UEGlobal.GetFurnitureMan();
        if (man != null)
        {
            List<int> mids;
            // The manager returns the buy list and, through mids, the local entries that list
            // covers; the command is built before any entry is deleted.
            List<UEGSC2SBuyFurniture.BuyInfo> infos = man.GetBuyAllCmdInfo(out mids);
            UEC2SCmd.BuyFurniture(1, infos);

            // Each bought entry is removed from the manager one by one after the command is sent.
            for (int i = 0; i < mids.Count; i++)
            {
                man.DeleteFurnitureByIndex(mids[i]);
            }
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        if (UEGlobal.GetFurnitureMan() != null)
        {
            // If the manager is missing, infos keeps its last value and the cost sum below still
            // uses it.
            infos = UEGlobal.GetFurnitureMan().GetPreviewHomeFurnitureList();
        }
       
        if (this.ScrollView != null && UEGlobal.GetFurnitureMan() != null)
        {
            // The row count comes from a separate manager call, not from infos.Count; CellCreate
            // skips any index that infos does not cover.
            ScrollView.Init(UEGlobal.GetFurnitureMan().GetmPreviewHomeFurnitureDicNum(), CellCreate);
            ScrollView.UpdateView(0);
        }

        if (homeCoinLabel != null && cashLabel != null)
        {
            UEHomeLandMan hlm = UEGlobal.GetHomelandMan();
            if(hlm != null)
            {
                int sum_homeCoin;
                int sum_cash;
                int sum_composeCoin;
                // Sums the cost of every id in infos into three totals: home coin, cash and
                // compose coin.
                hlm.GetFurnitureListCost(infos, out sum_homeCoin, out sum_cash, out sum_composeCoin);

                UEHomeCellMan cellMan = UEGlobal.GetHomeCellMan();
                UEHomeFurnitureMan fm = UEGlobal.GetFurnitureMan();
                UEHostTreasure treasure = UEGlobal.GetHostTreasure();

                if (cellMan == null || fm == null || treasure == null)
                {
                    return;
                }

                //玩家拥有的家园币数量
                int curHomeCoin = 0;
                if (UEGlobal.GetHostPackSet() != null)
                {
                    curHomeCoin = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
                }

                long curCash = 0;
                // Both home-coin and compose-coin costs are paid from held home coin, so they are
                // compared together. Example: home 50 + compose 30 = 80 against 100 held takes
                // this branch, and both labels show the raw totals.
                if(curHomeCoin >= (sum_homeCoin + sum_composeCoin))
                {
                    homeCoinLabel.text = (sum_homeCoin + sum_composeCoin).ToString();
                    cashLabel.text = sum_cash.ToString();

                    homeCoinLabel.color = Color.green;
                    cashLabel.color = treasure.CheckCash(sum_cash, ref curCash, false, false)? Color.green : Color.red;
                }
                else
                {
                    homeCoinLabel.text = curHomeCoin.ToString();
                    // Not enough home coin: the label shows all the coin held, and the cash label
                    // shows cash + home coin + compose - held. Example: 50 + 60 + 30 - 70 = 70.
                    cashLabel.text = (sum_cash + sum_homeCoin + sum_composeCoin - curHomeCoin).ToString();

                    // Held coin covers the plain home-coin part but not the compose part. Example:
                    // home 50, compose 30, held 70: the coin label is green and the cash check
                    // uses sum_cash + 10. Below 50 held, both labels turn red without a cash
                    // check.
                    if (curHomeCoin >= sum_homeCoin)
                    {
                        //计算可扣除元宝数
                        homeCoinLabel.color = Color.green;
                        cashLabel.color = treasure.CheckCash(sum_cash + sum_homeCoin + sum_composeCoin - curHomeCoin, ref curCash, false, false) ? Color.green : Color.red;
                    }
                    else
                    {
                        homeCoinLabel.color = Color.red;
                        cashLabel.color = Color.red;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 家具购物车列表生成回调
    /// </summary>
    private void CellCreate(DlgGridCell cell, int index)
    {
        DlgHomeShoppingCartCell homeFurnitureCell = cell as DlgHomeShoppingCartCell;
        // Rows past the end of infos, or rows created after OnDestroy cleared it, are left
        // uninitialized.
        if (homeFurnitureCell != null && infos != null && infos.Count > index)
        {
            homeFurnitureCell.Init(infos[index]);
        }
    }

    /// <summary>
    /// 释放对象
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing infos makes any later CellCreate call do nothing.
        infos = null;
    }

    /// <summary>
    /// 获取家具物体对应的列表格子
    /// </summary>
    public DlgHomeShoppingCartCell GetCellByFurnitureMid(int id)
    {
        if (this.ScrollView != null)
        {
            // Searches only the cells the scroll view currently holds and returns the first one
            // whose Mid matches, or null.
            List<DlgGridCell> cellList = ScrollView.GetCellList();
            for (int i = 0; i < cellList.Count; i++)
            {
                DlgHomeShoppingCartCell tempCell = cellList[i] as DlgHomeShoppingCartCell;
                if (tempCell != null && tempCell.Mid == id)
                {
                    return tempCell;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Starts the compose animation on the row for furniture id; does nothing if no current row has
    /// that id.
    /// </summary>
    public void PlayTweenByMid(int id)
    {
        DlgHomeShoppingCartCell cell = GetCellByFurnitureMid(id);
        if (cell != null)
        {
            cell.PlayTween();
        }
    }
}
