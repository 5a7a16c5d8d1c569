// Precache groups of UEPreCacheMan
public enum GAME_PRECACHE_DEFINE
{
    MONSTER = 0,
    DUNGEON_END_UI_EFFECT_ID = 1,
}
