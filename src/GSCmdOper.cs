/// <summary>
/// Results a game-command handler may return besides 0 (done) and 2 (postponed, requeued).
/// </summary>
public class GSCmdOper
{
	// the command is dropped unapplied, as a stale update
	public const int OPER_CANCEL_NEEDLESS = 1;
}
