/*
 * Shows one reward row from an AWARD_INFO: award rank, rank band, experience and item count
 * through localized formats. It keeps the item id so the item button opens that item's hover.
 */
using UnityEngine;

public class DlgBattleAwardCell : MonoBehaviour
{
    public UILabel AwardRankLabel;
    public UILabel RankLabel;
    public UILabel ExpLabel;
    public UILabel ItemLabel;
    public DlgButton ItemBtn;

    uint mItemId;

    public void SetInfo(DlgBattleAward.AWARD_INFO info)
    {
        // Kept for ItemClickHandler, which runs after SetInfo has returned.
        mItemId = info.ItemId;

        if (AwardRankLabel != null)
        {
            AwardRankLabel.text = string.Format(UEGlobal.GetString("BATTLE_AWARD_RANK"), info.AwardRank);
        }
        if (RankLabel != null)
        {
            RankLabel.text = string.Format(UEGlobal.GetString("BATTLE_AWARD_RANK_SECTION"), info.MinRank, info.MaxRank);
        }
        if (ExpLabel != null)
        {
            ExpLabel.text = info.Exp.ToString();
        }
        if (ItemLabel != null)
        {
            ItemLabel.text = info.ItemNum.ToString();
        }
        if (ItemBtn != null)
        {
            ItemBtn.SetOnClickCallback(ItemClickHandler);
        }
    }

    void ItemClickHandler()
    {
        UIUtility.ShowIvtrItemHover(mItemId, DlgEquipHover.From.Other);
    }
}
