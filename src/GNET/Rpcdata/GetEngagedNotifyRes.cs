/*
 * Reply payload holding a single int retcode. Clone copies it, and marshal and unmarshal move it
 * as the only field on the stream, the same layout as GetMarriedNotifyRes.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class GetEngagedNotifyRes : MarshalData
	{
		public int retcode;
		
		public GetEngagedNotifyRes()
		{
			retcode = 0;
		}
		
		public override object Clone()
		{
			GetEngagedNotifyRes o = new GetEngagedNotifyRes();	
			o.retcode = retcode;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);		
			return os;
		}
	}
}
