/// <summary>
/// What the client keeps of another player between sightings: profession, gender and league.
/// </summary>
public class UEPlayerInfo
{
    public int prof;
    public int gender;
    public long leagueID;
}
