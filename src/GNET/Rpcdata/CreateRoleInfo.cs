/*
 * Carries a new role's long id with its gender and prof bytes. Clone copies them, and marshal and
 * unmarshal move them in the order id, gender, prof, which the two methods must share.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class CreateRoleInfo : MarshalData
	{
		public long id;
		public byte gender;
		public byte prof;
		
		public CreateRoleInfo()
		{
			id = 0;
			gender = 0;
			prof = 0;
		}
		
		public override object Clone()
		{
			CreateRoleInfo o = new CreateRoleInfo();	
			o.id = id;
			o.gender = gender;
			o.prof = prof;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(id);
			os.marshal(gender);
			os.marshal(prof);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref id);
			os.unmarshal(ref gender);
			os.unmarshal(ref prof);		
			return os;
		}
	}
}
