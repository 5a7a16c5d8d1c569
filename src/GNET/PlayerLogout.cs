/*
 * Sends the kind of logout and the leaving role as two values in a fixed order.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Client to server: leaves the game; type is LogoutType FULL or HALF.
	/// </summary>
	public class PlayerLogout : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLAYERLOGOUT;

		public int type;
		public long roleid;

		public PlayerLogout() : base(PROTOCOL_TYPE)
		{
			type = 0;
			roleid = 0;
		}

		public override object Clone()
		{
			PlayerLogout o = new PlayerLogout();
			o.type = type;
			o.roleid = roleid;
			return o;
		}

		/// <summary>
		/// type goes before roleid; unmarshal reads the same order, so the pair must be changed
		/// together.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(type);
			os.marshal(roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref type);
			os.unmarshal(ref roleid);
			return os;
		}

		/// <summary>
		/// A size of 64 passes and 65 is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
