/*
 * Records one invite entry of accountid, time, roleid and status. Clone calls Clone on accountid
 * and copies time, roleid and status. marshal and unmarshal put accountid first, then time, roleid
 * and status.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class HestiaAccountInviteInfo : MarshalData
	{
		public Octets accountid;
		public int time;
		public long roleid;
		public int status;
		
		public HestiaAccountInviteInfo()
		{
			accountid = new Octets();
			time = 0;
			roleid = 0;
			status = 0;
		}
		
		public override object Clone()
		{
			HestiaAccountInviteInfo o = new HestiaAccountInviteInfo();	
			o.accountid = (Octets)accountid.Clone();
			o.time = time;
			o.roleid = roleid;
			o.status = status;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(accountid);
			os.marshal(time);
			os.marshal(roleid);
			os.marshal(status);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			// accountid is filled in place, so it relies on the constructor having created it.
			os.unmarshal(accountid);
			os.unmarshal(ref time);
			os.unmarshal(ref roleid);
			os.unmarshal(ref status);		
			return os;
		}
	}
}
