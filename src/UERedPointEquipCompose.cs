/*
 * Shows a red point on the equipment dialog's forge tab when an item can be composed. The item
 * must be from a compose-matched level type, pass the compose condition, have enough currency, and
 * beat what is already worn. IsBetterEquipment is public and static, so it can be used without an
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointEquipCompose : UERedPointBase
{
    public UERedPointEquipCompose()
    {
    }

    public override bool CanShow()
    {
        // These three flags are written through ref by CheckComposeCondition and are reused for
        // every item checked.
        bool b1 = false, b2 = false, b3 = false;

        List<UEEqiupForgeMan.EQUIP_LEVEL_ID> lstLevelType = UEEqiupForgeMan.GetInstance().GetComposeMatchTypes();
        for (int i = 0; i < lstLevelType.Count; i++)
        {
            List<EQUIPMENT_ESSENCE> lstProEquip = UEEqiupForgeMan.GetInstance().GetProfessionEquip(lstLevelType[i]);
            if (lstProEquip == null)
            {
                // This is a break, not a continue: one null list stops the scan of all remaining
                // level types.
                break;
            }
            // The material list starts as null for each level type and is passed by ref to every
            // compose check within that type.
            List<UEEqiupForgeMan.COMPOSE_MATERIAL> comMatList = null;
            for (int j = 0; j < lstProEquip.Count; j++)
            {
                UEEqiupForgeMan.GetInstance().CheckComposeCondition(lstProEquip[j], true, false, ref comMatList, ref b1, ref b2, ref b3);
                // The item must satisfy b1 or b2, and b3 as well, before the equipment comparison
                // runs.
                if (b1 || b2)
                {
                    if (b3) //货币足够提示红点
                    {
                        bool isBetterEquip = IsBetterEquipment(lstProEquip[j]);
                        if (isBetterEquip)  // 是否是一件更好的装备
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgEquipMain equipMain = UEGlobal.GetUIMan().GetDialog<DlgEquipMain>();
        if (equipMain != null)
        {
            AddBtn(equipMain.GetTabCell(DlgEquipMain.ChildPanelEnum.forge));
        }
    }

    /// <summary>
    /// Returns true unless a worn item with the same equip mask has a higher level, or the same
    /// level and quality at least as high. Example: worn level 40, quality 3 against essence level
    /// 40, quality 3 gives false; essence quality 4 gives true. With no equipment inventory, or no
    /// worn item in that slot, it returns true.
    /// </summary>
    public static bool IsBetterEquipment(EQUIPMENT_ESSENCE essence)
    {
        bool bRet = true;
        UEInventory equips = UEGlobal.GetHostEquipment();
        if (equips != null)
        {
            for (int i = 0; i < equips.GetSize(); i++)
            {
                UEIvtrEquip equip = equips.GetItem(i, false) as UEIvtrEquip;
                if (equip != null && equip.EquipMask == essence.equip_mask)
                {
                    if (equip.GetEquipmentLevel() > essence.level)
                    {
                        bRet = false;
                    }
                    if (equip.GetEquipmentLevel() == essence.level && equip.Quality >= essence.item_prop.item_quality)
                    {
                        bRet = false;
                    }
                }
            }
        }
        return bRet;
    }
}
