/// <summary>
/// Index into a player's regeneration arrays: in combat and out of combat.
/// </summary>
public enum GEN
{
	GEN_CUR = 0,
	GEN_NOCMBT = 1,
}
