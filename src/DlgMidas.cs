public class DlgMidas : DlgPanel
{
    public class MidasData
    {
    }
}
