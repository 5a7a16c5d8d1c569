public class UEQuickActionMan
{
    public enum ActionType
    {
    }
}
