/// <summary>
/// Handlers for inventory commands: the content of the host's packs, equipment compose and
/// decompose results.
/// </summary>
public class UEGSCmdIvtr
{
    // the whole content of one pack, on entering and after each change
    public static int On_GSCmd_IVTR_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CIvtrData cmd = gsCmd as UEGSS2CIvtrData;
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (packSet == null)
        {
            return 2;
        }
        packSet.ResetPack((IVTR_TYPE)cmd.where, cmd.size, cmd.items);
        RefreshInventory();
        return 0;
    }

    //装备合成结果
    public static int On_GSCmd_EQUIP_COMPOSE(UEGSCmd gsCmd)
    {
        UEGSS2CEquipCompose cmd = gsCmd as UEGSS2CEquipCompose;
        if (cmd.result == 0)
        {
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
        if (cmd.result == 0 && cmd.products != null)
        {
            for (int i = 0; i < cmd.products.Length; i++)
            {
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
        return 0;
    }

    private static void RefreshInventory()
    {
        DlgInventory dlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        if (dlg != null)
        {
            dlg.UpdateShow();
            dlg.RefreshItemNum();
        }
    }

    // 注册
    public static void RegistGSCmdIvtr(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_IVTR_DATA, On_GSCmd_IVTR_DATA);
        handler.RegisterCmdHandler(147, On_GSCmd_EQUIP_COMPOSE);
        handler.RegisterCmdHandler(148, On_GSCmd_EQUIP_DECOMPOSE);
    }
}
