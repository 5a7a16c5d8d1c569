public class UEPKWatchMan
{
    public enum PK_TEAM
    {
    }
}
