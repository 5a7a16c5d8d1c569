public class DlgSkinFashion : DlgChild
{
}
