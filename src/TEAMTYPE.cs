/// <summary>
/// Kind of a team.
/// </summary>
public enum TEAMTYPE
{
    TEAM_TYPE_NORMAL = 0,
    TEAM_TYPE_ONE_ROLE = 1,     // a team a player formed by invites (its leader may kick and dismiss)
}
