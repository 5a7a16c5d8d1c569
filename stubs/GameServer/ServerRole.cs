// Stand-in for the game server: one role of an account and the state the jobs read and change.
using GNET.Common;
using GNET.Rpcdata;

public class ServerRole
{
	// the client's UELogin.RoleStatus, DlgSelectRoleCell.ROLE_DELETE_TIME and UEUtility.MAX_ROLE_NUM
	public const sbyte STATUS_NORMAL = 0;
	public const sbyte STATUS_DELETING = 1;
	public const int DELETE_WAIT = 7 * 24 * 3600;
	public const int MAX_ROLES = 3;

	public long Id;
	public string Name;
	public byte Gender;
	public byte Prof;
	public int Level;
	public int Exp;
	public sbyte Status;		// NetRoleInfo.status: 0 normal, 1 waiting for deletion
	public int DeleteTime;		// when the deletion was asked, server seconds
	public int CreateTime;
	public int InstanceId;
	public float PosX;
	public float PosY;
	public float PosZ;
	public byte Dir;
	public byte VipLevel;
	public int CashAdd;			// cash charged in all, the VIP level's measure
	public int VipGiftReceived;	// bit n: the gift of VIP level n is taken
	// SERVANT: the owned servants (null until the role first enters: settings.xml's Servant), the open summon slots
	public System.Collections.Generic.List<ServerServant.Servant> Servants;
	public int SummonLocationNum;

	/// <summary>
	/// A deleting role is gone once the wait has passed.
	/// </summary>
	public bool IsGone(int now)
	{
		return Status == STATUS_DELETING && now >= DeleteTime + DELETE_WAIT;
	}

	public NetRoleInfo ToNetRoleInfo()
	{
		NetRoleInfo info = new NetRoleInfo();
		info.id = Id;
		info.name = Octets.wrap(Name, "UNICODE");
		info.level = Level;
		info.status = Status;
		info.gender = Gender;
		info.prof = Prof;
		info.delete_time = DeleteTime;
		info.create_time = CreateTime;
		// the name was given at creation
		info.rename_time = CreateTime;
		return info;
	}
}
