using UnityEngine;

/// <summary>
/// Quick travel: while the host walks automatically to a far place, it can jump there at once,
/// paying a quick-travel item or, without one, cash (UEGSC2SQuickGoto, pay type 0 item, 1 cash).
/// </summary>
public class UEQuickGoto
{
    public const float MIN_DISTANCE = 50.0f;    // a nearer goal on the same map is walked
    public const int PAY_ITEM = 0;
    public const int PAY_CASH = 1;

    // The host is on its way to a goal far enough, or on another map.
    public bool CheckCanQuickGoto()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();
        UEWorld world = UEGlobal.GetCurWorld();
        if (host == null || agent == null || world == null || !host.IsAutoMoving() || host.IsDead())
        {
            return false;
        }
        UEAutoMoveAgent.AutoMoveGoalNode goal = agent.GetFinalGoalNode();
        if (goal == null)
        {
            return false;
        }
        if (goal.instanceID != world.InstanceID)
        {
            return true;
        }
        return Vector3.Distance(host.GetPos(), goal.goalPos) > MIN_DISTANCE;
    }

    public int GetQuickGotoItemNum()
    {
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pack == null || UEDataUtil.GetSpecialIDConfig() == null)
        {
            return 0;
        }
        return pack.GetItemTotalNum(UEDataUtil.GetSpecialIDConfig().quick_goto_item_id);
    }

    // Jumps to the goal of the automatic walk, paying with the item (useItem) or cash.
    public void QuickGoto(bool useItem)
    {
        UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();
        UESession session = UEGlobal.GetSession();
        UEAutoMoveAgent.AutoMoveGoalNode goal = agent != null ? agent.GetFinalGoalNode() : null;
        if (goal == null || session == null)
        {
            return;
        }
        UEGSC2SQuickGoto cmd = new UEGSC2SQuickGoto();
        cmd.pay_type = useItem ? PAY_ITEM : PAY_CASH;
        cmd.world_tid = goal.instanceID;
        cmd.line_id = UEGlobal.GetServerListMan() != null ? UEGlobal.GetServerListMan().CurLineID : 0;
        cmd.x = goal.goalPos.x;
        cmd.y = goal.goalPos.y;
        cmd.z = goal.goalPos.z;
        session.SendGameData(cmd);
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            host.FSM.StopAutoMove(true);
        }
    }
}
