public class MountDef
{
    public enum MountReqType
    {
    }
}
