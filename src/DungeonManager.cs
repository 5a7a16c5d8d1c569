/// <summary>
/// Role statuses a protocol handler accepts (a mask of PrtclState bits).
/// </summary>
public class DungeonManager
{
	// A role in the game world: the GAME bit of GNET.PrtclState.
	public const int eRoleStatus_Normal = 2;
}
