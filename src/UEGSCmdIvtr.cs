/*
 * Handles inventory server commands and refreshes the open item dialogs after each one. The pack
 * data handler rebuilds a whole pack's item list slot by slot. It keeps an existing item object
 * when its slot holds the same template, and creates or clears the others, then hands the list to
 * the pack set. The compose and decompose handlers report gained items or a failure notice. All
 * three then call RefreshInventory, and the registration method binds the handlers to their
 * opcodes.
 */
using System.Collections.Generic;

/// <summary>
/// Handlers for inventory commands: the content of the host's packs, equipment compose and
/// decompose results.
/// </summary>
public class UEGSCmdIvtr
{
    // the whole content of one pack, on entering and after each change; an item still of its
    // slot's template is updated in place, so the dialogs holding it show the change
    public static int On_GSCmd_IVTR_DATA(UEGSCmd gsCmd)
    {
        // The cast assumes the dispatcher routes only this opcode here.
        UEGSS2CIvtrData cmd = gsCmd as UEGSS2CIvtrData;
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (packSet == null)
        {
            // Returns 2 when there is no pack set to write into, and 0 after a handled command.
            return 2;
        }
        // When the pack is not found, every slot gets a newly created item.
        UEInventory pack = packSet.GetPack((IVTR_TYPE)cmd.where);
        List<UEIvtrItem> items = new List<UEIvtrItem>();
        for (int i = 0; i < cmd.size; i++)
        {
            UEIvtrItem item = pack != null ? pack.GetItem(i, false) : null;
            // Detail bytes are passed only for a non-empty slot with data; otherwise null is
            // passed.
            byte[] detail = cmd.tids[i] != 0 && cmd.details[i].Length > 0 ? cmd.details[i] : null;
            // A template id of 0 marks an empty slot, which is stored as null.
            if (cmd.tids[i] == 0)
            {
                item = null;
            }
            else if (item != null && item.Tid == cmd.tids[i])
            {
                // Reusing the object keeps the same reference that dialogs hold for this slot.
                item.Count = cmd.counts[i];
                item.SetItemInfo(detail);
            }
            else
            {
                item = UEIvtrItem.CreateItem(cmd.tids[i], cmd.expires[i], cmd.counts[i], detail);
            }
            if (item != null)
            {
                // The bind state is set on reused and newly created items alike.
                item.BindState = cmd.bindStates[i];
            }
            items.Add(item);
        }
        // The list holds one entry per slot up to cmd.size, nulls included, so indexes match slot
        // numbers.
        packSet.ResetPack((IVTR_TYPE)cmd.where, cmd.size, items);
        RefreshInventory();
        return 0;
    }

    //装备合成结果
    public static int On_GSCmd_EQUIP_COMPOSE(UEGSCmd gsCmd)
    {
        UEGSS2CEquipCompose cmd = gsCmd as UEGSS2CEquipCompose;
        if (cmd.result == 0)
        {
            // This item is built only to show the gain notice for one of the composed equipment;
            // the bag itself is updated by the pack data command.
            UEIvtrItem item = UEIvtrItem.CreateItem(cmd.equip_tid, 0, 1);
            if (item != null)
            {
                UEGlobal.NotifyGetItem(item, 1);
            }
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_COMPOSE_FAILED"), DlgTipMan.MessageType.ERROR);
        }
        RefreshInventory();
        return 0;
    }

    //装备分解结果
    public static int On_GSCmd_EQUIP_DECOMPOSE(UEGSCmd gsCmd)
    {
        UEGSS2CEquipDecompose cmd = gsCmd as UEGSS2CEquipDecompose;
        // A success with no products shows neither items nor an error.
        if (cmd.result == 0 && cmd.products != null)
        {
            for (int i = 0; i < cmd.products.Length; i++)
            {
                // Each product gets its own notice with its own count; for two products, two
                // notices.
                UEIvtrItem item = UEIvtrItem.CreateItem(cmd.products[i].tid, 0, (int)cmd.products[i].count);
                if (item != null)
                {
                    UEGlobal.NotifyGetItem(item, (int)cmd.products[i].count);
                }
            }
        }
        else if (cmd.result != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_DECOMPOSE_FAILED"), DlgTipMan.MessageType.ERROR);
        }
        RefreshInventory();
        DlgEquipDecompose decompose = UEGlobal.GetUIMan().GetDialog<DlgEquipDecompose>();
        if (decompose != null && decompose.IsShow())
        {
            // Calling OnShow again while the dialog is visible redraws it for the changed bag.
            decompose.OnShow();
        }
        return 0;
    }

    /// <summary>
    /// Inventory and equipment dialogs are updated whether shown or not; the upgrade and compose
    /// pages only while shown.
    /// </summary>
    private static void RefreshInventory()
    {
        DlgInventory dlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        if (dlg != null)
        {
            dlg.UpdateShow();
            dlg.RefreshItemNum();
        }
        DlgEquip equip = UEGlobal.GetUIMan().GetDialog<DlgEquip>();
        if (equip != null)
        {
            equip.UpdateItemCell();
        }
        // the upgrade's material counts, which its answer refreshed before the bag changed
        DlgEquipUpgrade upgrade = UEGlobal.GetUIMan().GetDialog<DlgEquipUpgrade>();
        if (upgrade != null && upgrade.IsShow())
        {
            upgrade.OnShow();
        }
        // the compose page's held counts and its button, which a compose changed
        DlgEquipCompose compose = UEGlobal.GetUIMan().GetDialog<DlgEquipCompose>();
        if (compose != null && compose.IsShow())
        {
            compose.Refresh();
        }
    }

    // 注册
    public static void RegistGSCmdIvtr(UEGSCmdHandler handler)
    {
        // A null handler registers nothing.
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_IVTR_DATA, On_GSCmd_IVTR_DATA);
        // Compose and decompose are bound by literal opcode numbers rather than by UEGSCmdOpcode
        // members.
        handler.RegisterCmdHandler(147, On_GSCmd_EQUIP_COMPOSE);
        handler.RegisterCmdHandler(148, On_GSCmd_EQUIP_DECOMPOSE);
    }
}
