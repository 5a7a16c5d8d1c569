public class DlgChangeName : DlgPanel
{
}
