/// <summary>
/// One attribute row of a mount's star grid: the attribute, its stars, current value and what a
/// star adds.
/// </summary>
public class MountStarCell
{
    public int index;       // MOUNT_STAGE_CONFIG.MOUNT_ATTR
    public int star;
    public int value;
    public int addvalue;
    public bool isActive;   // the attribute is open at the mount's stage
}
