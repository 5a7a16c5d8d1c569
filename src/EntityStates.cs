/// <summary>
/// Special-state bits of a player's States mask set from game-server commands.
/// </summary>
public enum EntityStates : ulong
{
	DYING = 1UL << 40,
	FLOATING = 1UL << 41,
	LEAGUE_WAR = 1UL << 42,
	DART_TRANSPORT = 1UL << 43,
	LEAGUE_WAR_SCORE = 1UL << 44,
	PATH_MOVE = 1UL << 45,
	INVADER = 1UL << 46,
}
