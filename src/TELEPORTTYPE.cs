// Teleport region kinds
public enum TELEPORTTYPE
{
    TELEPORTTYPE_NORMAL = 0,
    TELEPORTTYPE_HOME = 1,
}
