public class DlgElsePlayerBuff : DlgChild
{
}
