public class DlgGuidMoving : DlgPanel
{
}
