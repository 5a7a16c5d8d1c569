/// <summary>
/// Server-to-client ids of the activity-award and duel commands; the duel ids are the ones their
/// packet classes fix.
/// </summary>
public class UEGsCmdType
{
	public const int GSCMD_DUEL_RECV_REQUEST = 191;
	public const int GSCMD_DUEL_REJECT_REQUEST = 192;
	public const int GSCMD_DUEL_PREPARE = 193;
	public const int GSCMD_DUEL_CANCEL = 194;
	public const int GSCMD_DUEL_START = 195;
	public const int GSCMD_ELSE_DUEL_START = 196;
	public const int GSCMD_DUEL_RESULT = 197;
	public const int GSCMD_DUEL_BROADCAST_INFO = 198;

	public const int GSC_ACTIVITY_AWARD_INFO = 470;
	public const int GSCMD_ACCEPT_CHARGE_AWARD_RESULT = 471;
	public const int GSC_BUY_BACK_ACTIVITY_INFO = 472;
}
