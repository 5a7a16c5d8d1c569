/*
 * Shows the rewards from gathering in another player's home. Init keeps only the entries with a
 * positive tid and count in mInfos, switches an existing guest panel to AfterMining mode, and
 * builds the grid from mInfos. It then shows one of three gift-bag graphics picked by giftbag_type
 * and replays the entry tween. The grid callbacks read mInfos by index, so the list is filled
 * before the grid is initialised.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgHomeBoardReward : DlgPanel 
{
    public DlgGridView      dlgGridView;
    public GameObject       bestGift;   // 豪华大礼包
    public GameObject       midGift;    // 买二送一
    public GameObject       lowGift;    // 买一送一

    public int tweenId = 10;

    /// <summary>
    /// The list holds only valid gifts, so a grid index counts valid entries rather than server
    /// entries. For example, if infos[0] has tid 0, then infos[1] appears in cell 0.
    /// </summary>
    List<UEGSS2CHomeVistorGatherResult.gift_info> mInfos = new List<UEGSS2CHomeVistorGatherResult.gift_info>();

    public void Init(UEGSS2CHomeVistorGatherResult cmd)
    {
        // A null command or a null array returns early and leaves the previous list, grid and
        // graphics unchanged.
        if (cmd == null || cmd.infos == null)
        {
            return;
        }

        mInfos.Clear();
        for (int i = 0; i < cmd.infos.Length; i++)
        {
            if (cmd.infos[i].tid > 0 && cmd.infos[i].cnt > 0)
            {
                mInfos.Add(cmd.infos[i]);
            }
        }

        // GetDialog only finds a guest panel that already exists. Its Init call here also resets
        // leaveMsgTooMuch to false.
        DlgHomeBoardGuest guestPanel = UEGlobal.GetUIMan().GetDialog<DlgHomeBoardGuest>();
        if (guestPanel != null)
        {
            guestPanel.Init(DlgHomeBoardGuest.OpenType.AfterMining);
        }

        if (dlgGridView != null)
        {
            dlgGridView.Init(mInfos.Count, CellCreate, OnSelectCell);
            dlgGridView.UpdateView(-1);
        }

		// 判断区分 大礼包
		int giftType = cmd.giftbag_type;
        // 跟服务器那边约定一下 给定区分
        if (bestGift != null && midGift != null && lowGift != null)
        {
			// Values 0, 1 and 2 each show exactly one graphic. Any other value leaves all three as
			// they were.
			switch(giftType)
			{
                case 0:     // low
                    bestGift.SetActive(false);
                    midGift.SetActive(false);
                    lowGift.SetActive(true);
                    break;
                case 1:     // mid
                    bestGift.SetActive(false);
                    midGift.SetActive(true);
                    lowGift.SetActive(false);
                    break;
                case 2:
                    bestGift.SetActive(true);
                    midGift.SetActive(false);
                    lowGift.SetActive(false);
                    break;

			}
        }

        // Resetting before playing makes the tween start from the beginning on every Init, even if
        // it is already running.
        UEUITools.ResetTween(this, tweenId, true);
        UEUITools.PlayTween(this, tweenId, true);
    }

    private void CellCreate(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetCellComponent<DlgInventoryItem>(0);
        // The index check skips cells that have no matching gift in mInfos.
        if (item != null && index < mInfos.Count)
        {
            item.SetItem(mInfos[index].tid);
            if (item._countLabel != null)
            {
                item._countLabel.text = mInfos[index].cnt.ToString();
            }
        }
    }

    public void OnSelectCell(DlgGridCell cell, int index)
    {
        if (index < mInfos.Count)
        {
            UIUtility.ShowIvtrItemHover(mInfos[index].tid, DlgEquipHover.From.Other);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mInfos = null;
    }
}
