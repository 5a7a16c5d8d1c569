public class DlgSkinDemoPlayer : DlgChild
{
}
