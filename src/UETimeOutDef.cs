/// <summary>
/// Timeout checks of the session (UESession.DoOvertimeCheck ids).
/// </summary>
public class UETimeOutDef
{
	public enum TimeOutTag
	{
		TIMEOUT_GAMESERVER_ENTER = UESession.OvertimeCheck.OT_ENTERGAME,
	}
}
