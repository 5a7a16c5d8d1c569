using System.Collections.Generic;

/// <summary>
/// One row of the mount list (DlgMount, DlgMountSeal): a mount and its state for the host.
/// </summary>
public class MountCell
{
    public int mountID;
    public string name = string.Empty;
    public bool islock = true;
    public bool isActive;           // the mount the host rides out with
    public bool isTimeActive;       // a time-limited mount currently activated
    public int level;               // stage
    public bool isMaxStage;
    public List<uint> mount_slot = new List<uint>();   // equipment slot qualities
}
