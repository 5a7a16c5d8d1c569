/*
 * Carries the result of a role creation as a return code followed by the role's data, and converts
 * between this object and its byte form. marshal writes the fields in a fixed order and unmarshal
 * reads them in that same order, so the two methods must change together.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the created role.
	/// </summary>
	public class CreateRole_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTCREATEROLE_RE;

		public int retcode;
		public NetRoleInfo roleinfo;

		public CreateRole_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			// Created here because unmarshal fills this existing object in place rather than
			// assigning a new one.
			roleinfo = new NetRoleInfo();
		}

		public override object Clone()
		{
			CreateRole_Re o = new CreateRole_Re();
			o.retcode = retcode;
			o.roleinfo = (NetRoleInfo)roleinfo.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleinfo);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(roleinfo);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 1024;
		}
	}
}
