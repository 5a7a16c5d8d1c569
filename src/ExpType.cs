/// <summary>
/// Which experience value a command changes.
/// </summary>
public enum ExpType
{
	EXP_TYPE_CURRENT = 0,
	EXP_TYPE_STORE = 1,
	EXP_TYPE_HISTORY = 2,
}
