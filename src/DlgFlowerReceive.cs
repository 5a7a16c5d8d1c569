public class DlgFlowerReceive : DlgPanel
{
}
