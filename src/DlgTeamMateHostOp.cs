/// <summary>
/// The team panel's own operations (invite all, rally, dismiss, hand over, kick), shown beside the
/// member list; DlgTeamMate owns and wires its buttons.
/// </summary>
public class DlgTeamMateHostOp : DlgChild
{
}
