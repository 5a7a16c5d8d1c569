public class UEHelpHintMan
{
    public enum HELP_CONDITION
    {
    }
}
