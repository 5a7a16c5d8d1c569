/*
 * Request payload naming a requestor and a target role by long id, plus a uint uclient_sid. Clone
 * copies the three values, and marshal and unmarshal move them in the order requestor, target,
 * uclient_sid, the same layout as GetMarriedNotifyReq.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class GetEngagedNotifyReq : MarshalData
	{
		public long requestor;
		public long target;
		public uint uclient_sid;
		
		public GetEngagedNotifyReq()
		{
			requestor = 0;
			target = 0;
			uclient_sid = 0;
		}
		
		public override object Clone()
		{
			GetEngagedNotifyReq o = new GetEngagedNotifyReq();	
			o.requestor = requestor;
			o.target = target;
			o.uclient_sid = uclient_sid;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(requestor);
			os.marshal(target);
			os.marshal(uclient_sid);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref requestor);
			os.unmarshal(ref target);
			os.unmarshal(ref uclient_sid);		
			return os;
		}
	}
}
