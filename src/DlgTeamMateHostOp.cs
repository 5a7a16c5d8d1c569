public class DlgTeamMateHostOp : DlgChild
{
}
