/// <summary>
/// Mount request kinds sent with UEHostMount.RequestMount.
/// </summary>
public class MountDef
{
    public enum MountReqType
    {
        MOUNT_REQ_TYPE_TIME_UP = 0,     // get on
        MOUNT_REQ_TYPE_TIME_DOWN = 1,   // get off
    }
}
