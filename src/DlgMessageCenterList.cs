/// <summary>
/// The message centre as a list beside the HUD: the same list and answers as DlgMessageCenter in
/// its own layout.
/// </summary>
public class DlgMessageCenterList : DlgMessageCenter
{
}
