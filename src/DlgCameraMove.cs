public class DlgCameraMove : DlgPanel
{
}
