/// <summary>
/// Handlers for NPC commands: NPCs and monsters coming into sight and dying, the camera focus on an
/// NPC for a while.
/// </summary>
public class UEGSCmdNPC
{
    //镜头对准目标一段时间
    public static int On_GSCmd_CAMERA_CTRL_START(UEGSCmd gsCmd)
    {
        UEGSS2CCameraCtrlStart cmd = gsCmd as UEGSS2CCameraCtrlStart;
        UEObject target = UEGlobal.GetObject(cmd.targetid);
        // camCtrl stays null when there is no camera-control manager, and the focus is then
        // skipped.
        UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
        // The target, the controller and a positive duration must all be present, or the camera is
        // left alone. The seconds are turned into milliseconds after a cast to uint: 3 becomes
        // 3000.
        if (target != null && camCtrl != null && cmd.durationsec > 0)
        {
            camCtrl.LockFaceToPos((uint)cmd.durationsec * 1000, target.GetPos(), target);
        }
        return 0;
    }

    // NPC进入视野
    public static int On_GSCmd_NPC_ENTER_SLICE(UEGSCmd gsCmd)
    {
        UENPCMan npcMan = UEGlobal.GetNPCMan();
        if (npcMan != null)
        {
            // The enter data goes unchanged to the NPC manager. It is dropped when there is no
            // manager.
            npcMan.NPCEnter(gsCmd as UEGSS2CNPCEnter);
        }
        return 0;
    }

    // NPC死亡
    public static int On_GSCmd_NPC_DIED(UEGSCmd gsCmd)
    {
        UEGSS2CNPCDied cmd = gsCmd as UEGSS2CNPCDied;
        UENPC npc = UEGlobal.GetNPC(cmd.nid);
        if (npc != null)
        {
            // HP and DieInSight are set before the FSM receives EVENT_DEAD, so its death handling
            // sees an NPC at zero HP that died in sight. An NPC not known locally is ignored.
            npc.CurHP = 0;
            npc.DieInSight = true;
            npc.FSM.OnEvent(EVENT_ID.EVENT_DEAD);
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdNPC(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler(158, On_GSCmd_CAMERA_CTRL_START);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_NPC_ENTER_SLICE, On_GSCmd_NPC_ENTER_SLICE);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_NPC_DIED, On_GSCmd_NPC_DIED);
    }
}
