namespace BelraVex
{
    // what a scene region does when a player enters or leaves it; stored as an int in the scene data
    public enum REGION_EVENT_TYPE
    {
        EVENT_CHANGE_ENVIRONMENT = 0,
        EVENT_CAMERA_LOOKAT = 1,
        EVENT_CAMERA_ANIMATION = 2,
        EVENT_DYNBUILDING_ELEMENT = 3,
        EVENT_TRIGGER_BUFF = 4,
        EVENT_ACTIVE_CONTROLLER = 5,
        EVENT_PLAY_BACKMUSIC = 6,
        EVENT_TASK = 7,
        EVENT_EXCLUSIVE_NPC = 8,
        EVENT_TELEPORT = 9,
    }
}
