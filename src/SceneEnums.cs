// When a region event may fire again (UEWorldEventRecord)
public enum REGION_EVENT_TRIGGER_TYPE
{
    NO_LIMIT = 0,
    LIFE_ONCE = 1,
    WORLD_ONCE = 2,
}

// What a dynamic building event does to its building
public enum DYNAMIC_BUILDING_EVENT_TYPE
{
    DYN_DISSOLVE = 0,
    DYN_ANTISOLVENT = 1,
    DYN_FADEIN = 2,
    DYN_FADEOUT = 3,
    DYN_AMINAT = 4,
}

// Task state a region event requires
public enum TASK_STATUS
{
    STATUS_FINISHED = 0,
    STATUS_UNDERWAY = 1,
    STATUS_OTHER = 2,
}

// Teleport region kinds
public enum TELEPORTTYPE
{
    TELEPORTTYPE_NORMAL = 0,
    TELEPORTTYPE_HOME = 1,
}

// Environment tags of the collision brushes
public enum ENVDEF
{
    ENVTAG_GROUND = 1,
    ENVTAG_WALL = 2,
}

// Precache groups of UEPreCacheMan
public enum GAME_PRECACHE_DEFINE
{
    MONSTER = 0,
    DUNGEON_END_UI_EFFECT_ID = 1,
}
