public class DlgHostPlayerBuff : DlgChild
{
}
