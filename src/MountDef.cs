/// <summary>
/// Mount request kinds sent with UEHostMount.RequestMount.
/// </summary>
public class MountDef
{
    public enum MountReqType
    {
        MOUNT_REQ_TYPE_TIME_UP = 1,     // get on (MountAction.RIDE_ON)
        MOUNT_REQ_TYPE_TIME_DOWN = 0,   // get off (MountAction.RIDE_OFF)
    }
}
