/// <summary>
/// Events that the help manager reacts to.
/// </summary>
public enum HELP_EVENT_TYPE
{
	PLAYER_LEVEL = 1,
}
