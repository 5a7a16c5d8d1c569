public enum DUNGEON_REGISTER_RES
{
}
