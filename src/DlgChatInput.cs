public class DlgChatInput : DlgChild
{
}
