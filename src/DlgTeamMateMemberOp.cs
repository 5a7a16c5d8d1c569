/// <summary>
/// The operations on a chosen teammate (observe, add friend, chat, target), shown beside its cell;
/// DlgTeamMate owns and wires its buttons and places it.
/// </summary>
public class DlgTeamMateMemberOp : DlgChild
{
}
