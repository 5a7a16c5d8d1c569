public class DlgBuffCell : DlgChild
{
}
