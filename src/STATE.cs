/// <summary>
/// Host state bits from the host state command that put the host under control.
/// </summary>
public enum STATE : ulong
{
	STATE_ENTER_SEAL_SKILL = 1UL << 48,
	STATE_ENTER_SEAL_BOTH = 1UL << 49,
}
