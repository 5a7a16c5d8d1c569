using UnityEngine;

/// <summary>
/// A skin that unlocks with an item: the item, how many the host holds, and the count for seven
/// days, thirty days and for ever (an option with no count isn't offered).
/// </summary>
public class DlgSkinFashion : DlgChild
{
    public DlgAwardCell ItemCell;
    public UILabel HaveLabel;
    public UILabel SevenLabel;
    public UILabel ThirtyLabel;
    public UILabel ForeverLabel;

    public void Init(int skinTid)
    {
        UEHostUserSkin userSkin = UEGlobal.GetUserSkin();
        SKIN_CONFIG conf = userSkin != null ? userSkin.GetConfig(skinTid) : null;
        if (conf == null)
        {
            return;
        }
        if (ItemCell != null)
        {
            ItemCell.InitAward(AwardType.Item, 1, conf.unlock_item_id);
        }
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (HaveLabel != null)
        {
            HaveLabel.text = (pack != null ? pack.GetItemTotalNum(conf.unlock_item_id) : 0).ToString();
        }
        SetCount(SevenLabel, conf.unlock_item_num_seven);
        SetCount(ThirtyLabel, conf.unlock_item_num_thirty);
        SetCount(ForeverLabel, conf.unlock_item_num_forever);
    }

    static void SetCount(UILabel label, uint count)
    {
        if (label != null)
        {
            label.gameObject.SetActive(count > 0);
            label.text = count.ToString();
        }
    }
}
