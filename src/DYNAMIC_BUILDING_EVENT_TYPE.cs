// What a dynamic building event does to its building
public enum DYNAMIC_BUILDING_EVENT_TYPE
{
    DYN_DISSOLVE = 0,
    DYN_ANTISOLVENT = 1,
    DYN_FADEIN = 2,
    DYN_FADEOUT = 3,
    DYN_AMINAT = 4,
}
