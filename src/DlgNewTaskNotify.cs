public class DlgNewTaskNotify : DlgPanel
{
}
