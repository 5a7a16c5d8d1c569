public class DlgSkinDetail : DlgChild
{
}
