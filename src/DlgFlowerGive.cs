public class DlgFlowerGive : DlgPanel
{
}
