public class DlgMainSendVoice : DlgChild
{
}
