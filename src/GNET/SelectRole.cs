/*
 * Client request naming a role and a line, sent as roleid, lineid and flag in that order.
 * PROTOCOL_TYPE ties the class to its protocol id through the base constructor. SizePolicy caps
 * what it accepts at a size of 64.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Client to server: enters the game with a role on a line.
	/// </summary>
	public class SelectRole : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTSELECTROLE;

		public long roleid;
		public int lineid;
		public byte flag;

		public SelectRole() : base(PROTOCOL_TYPE)
		{
			roleid = 0;
			lineid = 0;
			flag = 0;
		}

		public override object Clone()
		{
			SelectRole o = new SelectRole();
			o.roleid = roleid;
			o.lineid = lineid;
			o.flag = flag;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(lineid);
			os.marshal(flag);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref lineid);
			os.unmarshal(ref flag);
			return os;
		}

		/// <summary>
		/// True for sizes up to and including 64, so 64 passes and 65 is refused.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
