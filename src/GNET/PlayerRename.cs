using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Client to server: the host takes a new name (a rename card is spent). The game server tells
	/// everyone around with UEGSS2CPlayerRename.
	/// </summary>
	public class PlayerRename : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLAYERRENAME;

		public long roleid;
		public Octets newname;

		public PlayerRename() : base(PROTOCOL_TYPE)
		{
			newname = new Octets();
		}

		public override object Clone()
		{
			PlayerRename o = new PlayerRename();
			o.roleid = roleid;
			o.newname = (Octets)newname.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os.marshal(roleid).marshal(newname);
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os.unmarshal(ref roleid).unmarshal(newname);
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 128;
		}
	}
}
