using UnityEngine;

// Player definitions: actions, modes and states shared by the host and else players
namespace UEPlayerDef
{
    // Player actions; names come from UEActionNames.GetPlayerActionName, values index the maid action lists
    public enum PLAYER_ACTION
    {
        ACT_INVALID = -1,
        ACT_STAND = 0,
        ACT_IDLE,
        ACT_RUN,
        ACT_RUNSTOP,
        ACT_COMMON_RUN,
        ACT_FIGHT_STAND,
        ACT_FIGHT_RUN_F,
        ACT_FIGHT_RUN_B,
        ACT_FIGHT_RUN_L,
        ACT_FIGHT_RUN_R,
        ACT_FIGHT_WALK_STOP,
        ACT_WALK_STOP,
        ACT_BEGIN_FIGHT,
        ACT_FINISH_FIGHT,
        ACT_DYING_STAND,
        ACT_DYING_RUN,
        ACT_DYING_COMMON_RUN,
        ACT_DYING_FIGHT_RUN_F,
        ACT_DYING_FIGHT_RUN_B,
        ACT_DYING_FIGHT_RUN_L,
        ACT_DYING_FIGHT_RUN_R,
        ACT_FLOAT_STAND,
        ACT_FLOAT_COMMON_RUN,
        ACT_FLOAT_FIGHT_RUN_F,
        ACT_FLOAT_FIGHT_RUN_B,
        ACT_FLOAT_FIGHT_RUN_L,
        ACT_FLOAT_FIGHT_RUN_R,
        ACT_FLOAT_OVER,
        ACT_DIE,
        ACT_REVIVE,
        ACT_CURING,
        ACT_GATHER,
        ACT_RIDE_UP,
        ACT_CREATE_SHOW,
        ACT_HOME_WALK,
        ACT_HOME_WALK_STOP,
        ACT_MAX,
    }

    // Hug binding between two players
    public enum BIND_MODE
    {
        BIND_NONE = 0,
        BIND_HUG = 1,
        BIND_HUGGED = 2,
        BIND_HUGGED_DETEACH = 3,
        BINDMODE_FIGHT = BIND_NONE,     // free to fight: the name the dungeon checks use for no binding
    }

    // Marriage status as the server sends it
    public enum MARRIAGE_STATE
    {
        SINGLE = 0,
        ENGAGEMENT = 1,
        MARRIED = 2,
        INDIVORCE = 3,
        DIVORCE = 4,
        REMOVE_ENGAGED = 5,
    }

    // Host move mode, derived each tick by UEHostFSM
    public enum MOVE_MODE
    {
        MOVE_STAND = 0,
        MOVE_MOVE = 1,
        MOVE_FALL = 2,
        MOVE_SLIDE = 3,
    }

    public enum MOUNT_MODE
    {
        MOUNT_NONE = 0,
        MOUNT_STAND = 1,
        MOUNT_RIDE = 2,
    }

    // Duel states of UEPlayer.DuelInfo
    public class DUELSTATE
    {
        public const UEPlayer.DUEL_INFO.DUEL_STATE DUELSTATE_NORMAL = UEPlayer.DUEL_INFO.DUEL_STATE.STATE_NONE;
    }

    public enum PROFESSION_TYPE
    {
        PT_NONE = 0,
        PT_SIYU = 1,
    }

    public enum WING_ACTION
    {
        WINGACT_STAND = 0,
        WINGACT_FLY = 1,
    }
}
