/*
 * Handles server replies to equipment operations (reinforce, upgrade, recast and merge) by casting
 * each command and passing its inventory indices and slots to the matching dialog. RegistGSCmdItem
 * binds the handlers to their opcodes. Every handler returns 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GNET.Common;
using BelraVex;
using GNET;

public class UEGSCmdItem
{
    public static int On_GSCmd_PLAYER_REINFORCE_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerReinforceResult cmd = gsCmd as UEGSS2CPlayerReinforceResult;
        DlgEquipReinforce dlg = UEGlobal.GetUIMan().GetDialog<DlgEquipReinforce>();
        // op_result 0 is treated as success and any other value as failure; in both cases the
        // dialog is told only while it is shown, with the item index cast to ushort.
        if (cmd.op_result == 0)
        {
            if (dlg != null && dlg.IsShow())
            {
                dlg.ReinforceSucess((ushort)cmd.item_index);
            }
        }
        else
        {
            if (dlg != null && dlg.IsShow())
            {
                dlg.ReinforceFail((ushort)cmd.item_index);
            }
        }
        return 0;
    }

    public static int On_GSCmd_ITEM_TO_MONEY(UEGSCmd gsCmd)
    {
        UEGSS2CItemToMoney cmd = gsCmd as UEGSS2CItemToMoney;      
        return 0;
    }

    public static int On_GSCmd_UPGRADE_EQUIP_RE(UEGSCmd gsCmd)
    {
        UEGSS2CUpgradeEquipRe cmd = gsCmd as UEGSS2CUpgradeEquipRe;
        BelraVex.UELogMan.LogError("On_GSCmd_UPGRADE_EQUIP_RE", BelraVex.LoggerFile.LF_DEFAULT);
        DlgEquipUpgrade dlg = UEGlobal.GetUIMan().GetDialog<DlgEquipUpgrade>();
        // The upgrade reply reaches the dialog whenever it exists, without the shown check that
        // the reinforce reply uses.
        if (dlg != null)
        {
            dlg.UpgradeBack((IVTR_TYPE)cmd.inventoryIndex, cmd.slot, cmd.level);
        }
        return 0;
    }

    public static int On_GSCmd_CASTRING_EQUIP_RE(UEGSCmd gsCmd)
    {
        UEGSS2CCastingEquipRe cmd = gsCmd as UEGSS2CCastingEquipRe;
        // When recastRe is true, both recast dialogs are opened, the confirm dialog gets the
        // item's inventory and slot, and the recast dialog refreshes its materials. When it is
        // false, the confirm dialog is closed and the result goes to the recast dialog only if it
        // already exists.
        if (cmd.recastRe)
        {
            DlgEquipRecastConfirm castingDlg = UEGlobal.GetUIMan().OpenDialog<DlgEquipRecastConfirm>(false);
            if (castingDlg != null)
            {
                castingDlg.SetRecastItem((IVTR_TYPE)cmd.inventoryIndex, cmd.slot);
            }
            DlgEquipRecast recastDlg = UEGlobal.GetUIMan().OpenDialog<DlgEquipRecast>(false);
            if (recastDlg != null)
            {
                recastDlg.UpdateMaterialInfo();
            }
        }
        else
        {
            UEGlobal.GetUIMan().CloseDialog<DlgEquipRecastConfirm>();

            DlgEquipRecast recastDlg = UEGlobal.GetUIMan().GetDialog<DlgEquipRecast>();
            if (recastDlg != null)
            {
                recastDlg.RecastBack((IVTR_TYPE)cmd.inventoryIndex, cmd.slot);
            }
        }
       
        return 0;
    }

    public static int On_GSCmd_MERGE_EQUIPMENT_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CMegreEquipmentResutl cmd = gsCmd as UEGSS2CMegreEquipmentResutl;
        // Only ERR_SUCCESS reaches the inherit dialog; any other result is passed, cast to
        // GS_ERROR, to NotifyGSError.
        if (cmd.result == (int)GS_ERROR.ERR_SUCCESS)
        {
            DlgEquipInherit dlg = UEGlobal.GetUIMan().GetDialog<DlgEquipInherit>();
            if (dlg != null)
            {
                dlg.InheritBack(cmd.main_equip_index, cmd.assist_equip_index);
            }
        }
        else
        {
            UEGlobal.NotifyGSError((GS_ERROR)cmd.result);
        }
        return 0;
    }

    
    //----------------------------------------------------
    //注册该文件里面协议相关函数
    //----------------------------------------------------
    public static void RegistGSCmdItem(UEGSCmdHandler handler)
    {
        // A null handler registers nothing and returns without error.
        if (handler == null)
        {
            return;
        }
        //装备相关处理函数
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_PLAYER_REINFORCE_RESULT, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_PLAYER_REINFORCE_RESULT));
        //装备升级相关处理函数
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_UPGRADE_EQUIP_RE, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_UPGRADE_EQUIP_RE));
        //装备重铸
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_CASTING_EQUIP_RE, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_CASTRING_EQUIP_RE));
        //装备传承
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_S2C_ME_RESULT, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_MERGE_EQUIPMENT_RESULT));
    }
}
