/// <summary>
/// Adds no fields or loading of its own to DATA_CONFIG.
/// </summary>
public class SOLO_CHALLENGE_DUNGEON_CONFIG:DATA_CONFIG
{
}
