public class UETeamMan
{
    public enum MEMBERSTATE
    {
    }
}
