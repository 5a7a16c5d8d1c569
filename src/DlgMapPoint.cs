public class DlgMapPoint : DlgChild
{
}
