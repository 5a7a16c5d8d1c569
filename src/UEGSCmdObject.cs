/// <summary>
/// Handlers for commands about world objects (hits, buffs, moves, leaving sight); the host player
/// applies those aimed at it.
/// </summary>
public class UEGSCmdObject
{
    //对象被攻击
    public static int On_GSCmd_OBJECT_BE_ATTACKED(UEGSCmd gsCmd)
    {
        UEGSS2CObjBeAttacked cmd = gsCmd as UEGSS2CObjBeAttacked;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // The NPC is looked up before the branch, but it is used only when the victim is not the
        // host.
        UENPC npc = UEGlobal.GetNPC(cmd.victim);
        // The host is checked first, and its hits go through its own handler. Any other victim is
        // handled only if it is a known NPC; otherwise the hit is not shown at all.
        if (hostPlayer != null && cmd.victim == hostPlayer.CID)
        {
            hostPlayer.OnCmd_ObjectBeAttacked(cmd);
        }
        else if (npc != null)
        {
            // HP is clamped at zero. For example, HP 50 and damage 80 give Max(-30, 0) = 0.
            npc.CurHP = System.Math.Max(npc.CurHP - cmd.damage, 0);
            UEObjectUtil.ShowDamageInfo(cmd.attacker, cmd.victim, cmd.damage, cmd.flags);
            // a stage of the host's QTE hit its boss
            if (hostPlayer != null && cmd.attacker == hostPlayer.CID && hostPlayer.InQTEState && cmd.skill == hostPlayer.QTEMan.lastSendQTESkillId)
            {
                // All three QTE checks must pass. The same skill used outside QTE, or a hit by
                // another attacker, gets only the normal damage display above.
                hostPlayer.QTEMan.ShowDamage(cmd.damage);
            }
        }
        return 0;
    }

    //对象buff列表
    public static int On_GSCmd_OBJECT_BUFF_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CObjectBuffNotify cmd = gsCmd as UEGSS2CObjectBuffNotify;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // Buff lists for any object other than the host are dropped.
        if (hostPlayer != null && cmd.idObj == hostPlayer.CID)
        {
            hostPlayer.SetBuff(cmd);
        }
        return 0;
    }

    // Another object moves: its FSM walks it to the server's position (EVENT_MOVE with ServMove)
    public static int On_GSCmd_OBJECT_MOVE(UEGSCmd gsCmd)
    {
        UEGSS2CObjectMove cmd = gsCmd as UEGSS2CObjectMove;
        UEObject obj = UEGlobal.GetObject(cmd.id);
        UEObjFSM fsm = null;
        // Only else players and NPCs get an FSM, and only else players take the move flags.
        if (obj is UEElsePlayer)
        {
            ((UEElsePlayer)obj).MoveInfo.MoveFlags = cmd.move_flags;
            fsm = ((UEElsePlayer)obj).FSM;
        }
        else if (obj is UENPC)
        {
            fsm = ((UENPC)obj).FSM;
        }
        // An unknown id gives a null obj, which fails both type tests, so the handler returns here
        // before obj is used. Any other kind of object returns here as well.
        if (fsm == null)
        {
            return 0;
        }
        // The server position and the ServMove parameters are set before EVENT_MOVE fires, so the
        // FSM has the destination, direction, time and speed when it handles the event.
        obj.SetServerPos(cmd.pos);
        fsm.Param.ServMove.DestPos = cmd.pos;
        // The direction arrives compressed and is expanded with DecompressDirH before it is
        // stored.
        fsm.Param.ServMove.DestDir = BelraVex.UEMathUtil.DecompressDirH(cmd.dir);
        fsm.Param.ServMove.TimeCnt = cmd.use_time;
        fsm.Param.ServMove.MoveSpeed = cmd.speed;
        fsm.OnEvent(EVENT_ID.EVENT_MOVE);
        return 0;
    }

    // An object leaves sight: its manager lets it go
    public static int On_GSCmd_OBJECT_LEAVE_SLICE(UEGSCmd gsCmd)
    {
        UEGSS2CObjectLeaveSlice cmd = gsCmd as UEGSS2CObjectLeaveSlice;
        // The ID class picks the manager, tested in the order player, NPC, matter. An ID of none
        // of these classes, or one whose manager is missing, is ignored.
        if (UENetDef.IsPlayerID(cmd.id) && UEGlobal.GetPlayerMan() != null)
        {
            UEGlobal.GetPlayerMan().ElsePlayerLeave(cmd.id);
        }
        else if (UENetDef.IsNPCID(cmd.id) && UEGlobal.GetNPCMan() != null)
        {
            UEGlobal.GetNPCMan().NPCLeave(cmd.id);
        }
        else if (UENetDef.IsMatterID(cmd.id) && UEGlobal.GetMatterMan() != null)
        {
            UEGlobal.GetMatterMan().MatterLeave(cmd.id);
        }
        return 0;
    }

    // 注册
    public static void RegistGSCmdObject(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_OBJECT_BE_ATTACKED, On_GSCmd_OBJECT_BE_ATTACKED);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_OBJECT_BUFF_NOTIFY, On_GSCmd_OBJECT_BUFF_NOTIFY);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_OBJECT_MOVE, On_GSCmd_OBJECT_MOVE);
        handler.RegisterCmdHandler((int)UEGSCmdOpcode.GSCMD_OBJECT_LEAVE_SLICE, On_GSCmd_OBJECT_LEAVE_SLICE);
    }
}
