/// <summary>
/// Normal cool-down slots (below 100, see UEHostCoolTime.GetCoolTime) that the server sets after a
/// request of the host.
/// </summary>
public class CoolTimeConfig
{
    public enum PLAYER_RPC_TIME
    {
        MOUNT_STAR_UP_REQ = 22,
        MOUNT_LEVEL_UP_REQ = 23,
    }
}
