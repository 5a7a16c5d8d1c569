// What a home collision trace hit (UETraceRt.hitEntity): floor, wall, or a furniture piece
public enum UECOLLISION_TYPE
{
    CT_NONE = 0,
    CT_FLOOR = 1,
    CT_WALL = 2,
    CT_NOT_FLOOR = 7,
}
