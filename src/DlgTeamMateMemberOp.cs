public class DlgTeamMateMemberOp : DlgChild
{
}
