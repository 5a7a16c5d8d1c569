// What the host knows of the scene it is in
public class UESceneInfoMan
{
    // The league that occupies the current map, 0 for none
    public long OwnerLeagueID
    {
        get
        {
            UEWorld world = UEGlobal.GetCurWorld();
            return world != null ? UEGlobal.GetOccupationLeagueID(world.InstanceID) : 0L;
        }
    }
}
