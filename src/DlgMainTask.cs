public class DlgMainTask : DlgChild
{
}
