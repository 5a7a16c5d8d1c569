/*
 * Carries award data tied to a tid and a roleid: award_value, award_idx, award_mask and
 * last_award_time, plus five reserved ints. Clone copies all eleven fields, and they travel
 * through an OctetsStream in declaration order, so marshal and unmarshal must stay in step.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class ChargeAwardInfo : MarshalData
	{
		public int tid;
		public int award_value;
		public int award_idx;
		public int award_mask;
		public int last_award_time;
		/// <summary>
		/// roleid is the only long in this record and sits sixth on the stream, right after
		/// last_award_time.
		/// </summary>
		public long roleid;
		/// <summary>
		/// reserved0 to reserved4 are written and read like any other field, so both ends must
		/// include them to keep any data that follows aligned.
		/// </summary>
		public int reserved0;
		public int reserved1;
		public int reserved2;
		public int reserved3;
		public int reserved4;
		
		public ChargeAwardInfo()
		{
			tid = 0;
			award_value = 0;
			award_idx = 0;
			award_mask = 0;
			last_award_time = 0;
			roleid = 0;
			reserved0 = 0;
			reserved1 = 0;
			reserved2 = 0;
			reserved3 = 0;
			reserved4 = 0;
		}
		
		public override object Clone()
		{
			ChargeAwardInfo o = new ChargeAwardInfo();	
			o.tid = tid;
			o.award_value = award_value;
			o.award_idx = award_idx;
			o.award_mask = award_mask;
			o.last_award_time = last_award_time;
			o.roleid = roleid;
			o.reserved0 = reserved0;
			o.reserved1 = reserved1;
			o.reserved2 = reserved2;
			o.reserved3 = reserved3;
			o.reserved4 = reserved4;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(tid);
			os.marshal(award_value);
			os.marshal(award_idx);
			os.marshal(award_mask);
			os.marshal(last_award_time);
			os.marshal(roleid);
			os.marshal(reserved0);
			os.marshal(reserved1);
			os.marshal(reserved2);
			os.marshal(reserved3);
			os.marshal(reserved4);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref tid);
			os.unmarshal(ref award_value);
			os.unmarshal(ref award_idx);
			os.unmarshal(ref award_mask);
			os.unmarshal(ref last_award_time);
			os.unmarshal(ref roleid);
			os.unmarshal(ref reserved0);
			os.unmarshal(ref reserved1);
			os.unmarshal(ref reserved2);
			os.unmarshal(ref reserved3);
			os.unmarshal(ref reserved4);		
			return os;
		}
	}
}
