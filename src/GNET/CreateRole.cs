/*
 * Asks the server to create a role, sending a role info record followed by the name as a
 * length-prefixed byte string.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Client to server: creates a role with this name, gender and profession.
	/// </summary>
	public class CreateRole : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTCREATEROLE;

		public CreateRoleInfo roleinfo;
		public Octets name;

		public CreateRole() : base(PROTOCOL_TYPE)
		{
			roleinfo = new CreateRoleInfo();
			name = new Octets();
		}

		public override object Clone()
		{
			CreateRole o = new CreateRole();
			o.roleinfo = (CreateRoleInfo)roleinfo.Clone();
			o.name = (Octets)name.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleinfo);
			os.marshal(name);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(roleinfo);
			os.unmarshal(name);
			return os;
		}

		/// <summary>
		/// A name under 128 bytes costs its length plus one count byte, and the record and name
		/// share the 256 bytes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size <= 256;
		}
	}
}
