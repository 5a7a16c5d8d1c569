namespace UEGCMD
{
    /// <summary>
    /// Client-to-server ids of the commands in UEGCMD/; the space is separate from the server's.
    /// </summary>
    public class UEGCmdDef
    {
        public const int C2SPayActivityAward = 195;
        public const int C2SRefineEquip = 196;
    }
}
