// NPC definitions
public class UENPCDef
{
    // NPC (and mount, changed shape, furniture) actions; names come from UEActionNames.GetNPCActionName
    public enum NPC_ACTION
    {
        ACT_INVALID = -1,
        ACT_STAND = 0,
        ACT_FIGHT_STAND,
        ACT_RUN,
        ACT_WALK,
        ACT_FIGHT_RUN,
        ACT_DIE,
        ACT_BORN,
        ACT_WOUNDED,
        ACT_RIDE_STAND,
        ACT_RIDE_RUN,
        ACT_RIDE_FLY,
        ACT_MAX,
    }
}
