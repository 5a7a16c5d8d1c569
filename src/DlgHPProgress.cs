public class DlgHPProgress : DlgChild
{
}
