public class DlgWebView : DlgChild
{
}
