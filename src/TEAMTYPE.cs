/// <summary>
/// Kind of a team (the team data's TeamType).
/// </summary>
public class TEAMTYPE
{
    public const int TEAM_TYPE_NORMAL = 0;
    public const int TEAM_TYPE_ONE_ROLE = 1;    // a team of one player
}
