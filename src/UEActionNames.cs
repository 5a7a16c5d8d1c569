/*
 * Each enum-based lookup turns the action's enum member name into a lowercase string and caches it
 * by the action's numeric id, with one cache for player, one for NPC and one for matter actions.
 * The mount and hug prefixes are added per call on top of the cached player name. String overloads
 * return config names unchanged. The player-to-NPC mapping groups many player actions into a few
 * NPC actions, and the mount mapping is built on top of it.
 */
using System.Collections.Generic;
using UEPlayerDef;

/// <summary>
/// Names of the model actions. A player action is named after its id ("stand", "fight_run_f"),
/// on a mount with "ride_" before it and in a hug with "hug_" or "hugged_"; NPC, matter and wing
/// actions likewise. Action names given by config tables are the names themselves. Players on a
/// mount or in a changed shape play the matching NPC action on that model.
/// </summary>
public class UEActionNames
{
    /// <summary>
    /// Filled lazily by GetName; an id is added only the first time its name is asked for.
    /// </summary>
    private Dictionary<int, string> mPlayerNames = new Dictionary<int, string>();
    private Dictionary<int, string> mNPCNames = new Dictionary<int, string>();
    private Dictionary<int, string> mMatterNames = new Dictionary<int, string>();

    // "ACT_FIGHT_RUN_F" gives "fight_run_f"
    private static string NameOf(string enumName)
    {
        // Names without the "ACT_" prefix are only lowercased, so "STAND" also gives "stand".
        string name = enumName.StartsWith("ACT_") ? enumName.Substring(4) : enumName;
        return name.ToLowerInvariant();
    }

    private static string GetName(Dictionary<int, string> names, System.Enum act, int id)
    {
        // A negative id gives null and is never cached; the prefixed overload then returns that
        // null without a prefix.
        if (id < 0)
        {
            return null;
        }
        string name;
        // The name is worked out once per id; later calls return the cached string without calling
        // ToString again.
        if (!names.TryGetValue(id, out name))
        {
            name = NameOf(act.ToString());
            names.Add(id, name);
        }
        return name;
    }

    public string GetPlayerActionName(PLAYER_ACTION act)
    {
        return GetName(mPlayerNames, act, (int)act);
    }

    public string GetPlayerActionName(PLAYER_ACTION act, MOUNT_MODE mountMode, BIND_MODE bindMode)
    {
        string name = GetPlayerActionName(act);
        if (string.IsNullOrEmpty(name))
        {
            return name;
        }
        // Riding is checked before the bind mode, so a rider who is also hugging gets only
        // "ride_", as in ACT_STAND giving "ride_stand".
        if (mountMode == MOUNT_MODE.MOUNT_RIDE)
        {
            return "ride_" + name;
        }
        if (bindMode == BIND_MODE.BIND_HUG)
        {
            return "hug_" + name;
        }
        if (bindMode == BIND_MODE.BIND_HUGGED)
        {
            return "hugged_" + name;
        }
        return name;
    }

    // A config's action name
    public string GetPlayerActionName(string action)
    {
        return action;
    }

    public string GetNPCActionName(UENPCDef.NPC_ACTION act)
    {
        return GetName(mNPCNames, act, (int)act);
    }

    public string GetNPCActionName(string action)
    {
        return action;
    }

    public string GetMatterActionName(UEMatterDef.MATTER_ACTION act)
    {
        return GetName(mMatterNames, act, (int)act);
    }

    public string GetWingAct(WING_ACTION act)
    {
        // The prefix is cut by its length, not checked, so every WING_ACTION name must begin with
        // "WINGACT_"; the result is not cached and is built on each call.
        return "wing_" + act.ToString().Substring("WINGACT_".Length).ToLowerInvariant();
    }

    // The action of a changed shape's model for a player action
    public UENPCDef.NPC_ACTION GetPlayerToNPCAtcion(PLAYER_ACTION act)
    {
        // Standing, stopping and idle forms map to one stand, and the dying and floating run
        // variants lose their variant. Any player action not listed gives ACT_INVALID.
        switch (act)
        {
            case PLAYER_ACTION.ACT_STAND:
            case PLAYER_ACTION.ACT_IDLE:
            case PLAYER_ACTION.ACT_RUNSTOP:
            case PLAYER_ACTION.ACT_WALK_STOP:
            case PLAYER_ACTION.ACT_DYING_STAND:
            case PLAYER_ACTION.ACT_FLOAT_STAND:
            case PLAYER_ACTION.ACT_HOME_WALK_STOP:
                return UENPCDef.NPC_ACTION.ACT_STAND;
            case PLAYER_ACTION.ACT_FIGHT_STAND:
            case PLAYER_ACTION.ACT_FIGHT_WALK_STOP:
            case PLAYER_ACTION.ACT_BEGIN_FIGHT:
                return UENPCDef.NPC_ACTION.ACT_FIGHT_STAND;
            case PLAYER_ACTION.ACT_RUN:
            case PLAYER_ACTION.ACT_COMMON_RUN:
            case PLAYER_ACTION.ACT_DYING_RUN:
            case PLAYER_ACTION.ACT_DYING_COMMON_RUN:
            case PLAYER_ACTION.ACT_FLOAT_COMMON_RUN:
                return UENPCDef.NPC_ACTION.ACT_RUN;
            case PLAYER_ACTION.ACT_HOME_WALK:
                return UENPCDef.NPC_ACTION.ACT_WALK;
            case PLAYER_ACTION.ACT_FIGHT_RUN_F:
            case PLAYER_ACTION.ACT_FIGHT_RUN_B:
            case PLAYER_ACTION.ACT_FIGHT_RUN_L:
            case PLAYER_ACTION.ACT_FIGHT_RUN_R:
            case PLAYER_ACTION.ACT_DYING_FIGHT_RUN_F:
            case PLAYER_ACTION.ACT_DYING_FIGHT_RUN_B:
            case PLAYER_ACTION.ACT_DYING_FIGHT_RUN_L:
            case PLAYER_ACTION.ACT_DYING_FIGHT_RUN_R:
            case PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_F:
            case PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_B:
            case PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_L:
            case PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_R:
                return UENPCDef.NPC_ACTION.ACT_FIGHT_RUN;
            case PLAYER_ACTION.ACT_DIE:
                return UENPCDef.NPC_ACTION.ACT_DIE;
            default:
                return UENPCDef.NPC_ACTION.ACT_INVALID;
        }
    }

    // The mount's action for its rider's action
    public UENPCDef.NPC_ACTION GetPlayerToMountAtcion(PLAYER_ACTION act)
    {
        // A two-step mapping: ACT_FIGHT_RUN_L becomes ACT_FIGHT_RUN and then ACT_RIDE_RUN, while
        // ACT_DIE becomes NPC ACT_DIE and then ACT_INVALID, because the mount only stands or runs.
        UENPCDef.NPC_ACTION npcact = GetPlayerToNPCAtcion(act);
        switch (npcact)
        {
            case UENPCDef.NPC_ACTION.ACT_STAND:
            case UENPCDef.NPC_ACTION.ACT_FIGHT_STAND:
                return UENPCDef.NPC_ACTION.ACT_RIDE_STAND;
            case UENPCDef.NPC_ACTION.ACT_RUN:
            case UENPCDef.NPC_ACTION.ACT_WALK:
            case UENPCDef.NPC_ACTION.ACT_FIGHT_RUN:
                return UENPCDef.NPC_ACTION.ACT_RIDE_RUN;
            default:
                return UENPCDef.NPC_ACTION.ACT_INVALID;
        }
    }

    // A path move runs on the ground, a special move floats
    public PLAYER_ACTION GetSpecialPathMoveAction(BelraVex.SPECIAL_MOVE spmove)
    {
        // Every special move other than SPECIAL_PM_NONE uses the floating run.
        if (spmove == BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE)
        {
            return PLAYER_ACTION.ACT_COMMON_RUN;
        }
        return PLAYER_ACTION.ACT_FLOAT_COMMON_RUN;
    }
}
