public class DlgMapSceneInstance : DlgChild
{
}
