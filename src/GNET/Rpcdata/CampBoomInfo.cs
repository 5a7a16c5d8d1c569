/*
 * Pairs a byte camp_id with a uint boom and copies, writes or reads them. unmarshal must read
 * camp_id first and then boom, the same order that marshal writes them.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class CampBoomInfo : MarshalData
	{
		public byte  camp_id;
		public uint  boom;
		
		public CampBoomInfo()
		{
			camp_id = 0;
			boom = 0;
		}
		
		public override object Clone()
		{
			CampBoomInfo o = new CampBoomInfo();	
			o.camp_id = camp_id;
			o.boom = boom;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(camp_id);
			os.marshal(boom);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref camp_id);
			os.unmarshal(ref boom);		
			return os;
		}
	}
}
