using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the logout is done; after HALF the role list is shown again.
	/// </summary>
	public class PlayerLogout_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLAYERLOGOUT_RE;

		public int retcode;
		public int type;

		public PlayerLogout_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			type = 0;
		}

		public override object Clone()
		{
			PlayerLogout_Re o = new PlayerLogout_Re();
			o.retcode = retcode;
			o.type = type;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(type);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref type);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
