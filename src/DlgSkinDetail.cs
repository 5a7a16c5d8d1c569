/*
 * Init walks EquipCells by index against the config's unlock_equip_ids and shows a cell only for a
 * nonzero id. It lights the matching HaveMarks entry when the normal pack and the equip pack
 * together hold at least one of that item. The state label then takes one of three strings from
 * the cell's unlock state.
 */
using UnityEngine;

/// <summary>
/// A fashion that unlocks with a set of equipment: each piece it needs, marked when the host
/// holds it, and whether the fashion can be unlocked now.
/// </summary>
public class DlgSkinDetail : DlgChild
{
    public DlgAwardCell[] EquipCells;
    public GameObject[] HaveMarks;
    public UILabel StateLabel;

    public void Init(DlgSkinCell cell)
    {
        if (cell == null || cell.BaseConf == null)
        {
            return;
        }
        SKIN_CONFIG conf = cell.BaseConf;
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        UEInventory equip = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        for (int i = 0; EquipCells != null && i < EquipCells.Length; i++)
        {
            // Slots past the end of unlock_equip_ids get tid 0, which hides both the cell and its
            // mark; with three ids and five cells, cells 3 and 4 stay hidden.
            uint tid = i < conf.unlock_equip_ids.Length ? conf.unlock_equip_ids[i] : 0;
            if (EquipCells[i] != null)
            {
                EquipCells[i].gameObject.SetActive(tid != 0);
                if (tid != 0)
                {
                    EquipCells[i].InitAward(AwardType.Item, 1, tid);
                }
            }
            if (HaveMarks != null && i < HaveMarks.Length && HaveMarks[i] != null)
            {
                int num = (pack != null ? pack.GetItemTotalNum(tid) : 0) + (equip != null ? equip.GetItemTotalNum(tid) : 0);
                HaveMarks[i].SetActive(tid != 0 && num > 0);
            }
        }
        if (StateLabel != null)
        {
            string key = cell.IsUnlock ? "SKIN_UNLOCKED" : (cell.CanUnlock() ? "SKIN_CAN_UNLOCK" : "SKIN_NEED_EQUIPS");
            StateLabel.text = UEGlobal.GetString(key);
        }
    }
}
