/*
 * Holds one couple record. It has marry_id and the husband and wife role ids; per-spouse level,
 * prof, name, gender, first flag and time; timeout and sponsor ids for engagement removal and for
 * divorce; wedding_index, marry_status, intimacy and four reserved ints. Clone copies every value
 * and calls Clone on both name Octets. marshal and unmarshal carry all twenty-six fields in one
 * fixed order, so a new field must go in at the same place in both.
 */
using GNET.Common;
namespace GNET.Rpcdata
{
	public class CoupleMember : MarshalData
	{
		/// <summary>
		/// marry_id, husband and wife are longs and lead the stream in that order.
		/// </summary>
		public long marry_id;
		public long husband;
		public long wife;
		public long remove_eng_timeout;
		public long remove_eng_sponser;
		public int wedding_index;
		/// <summary>
		/// marry_status is an sbyte, so it holds only values from -128 to 127.
		/// </summary>
		public sbyte marry_status;
		public byte  husband_level;
		public byte  wife_level;
		public byte  husband_prof;
		public byte  wife_prof;
		/// <summary>
		/// Both names are Octets created by the constructor. unmarshal receives them without ref
		/// and fills these existing objects.
		/// </summary>
		public Octets husband_name;
		public Octets wife_name;
		public byte  husband_gender;
		public byte  wife_gender;
		public long divorce_timeout;
		public long divorce_sponser;
		/// <summary>
		/// husband_first and wife_first are sbyte, unlike the byte level, prof and gender fields,
		/// so they go through the sbyte overload of marshal and unmarshal.
		/// </summary>
		public sbyte husband_first;
		public sbyte wife_first;
		public long husband_time;
		public long wife_time;
		public int intimacy;
		public int reserved0;
		public int reserved1;
		public int reserved2;
		public int reserved3;
		
		public CoupleMember()
		{
			marry_id = 0;
			husband = 0;
			wife = 0;
			remove_eng_timeout = 0;
			remove_eng_sponser = 0;
			wedding_index = 0;
			marry_status = 0;
			husband_level = 0;
			wife_level = 0;
			husband_prof = 0;
			wife_prof = 0;
			husband_name = new Octets();
			wife_name = new Octets();
			husband_gender = 0;
			wife_gender = 0;
			divorce_timeout = 0;
			divorce_sponser = 0;
			husband_first = 0;
			wife_first = 0;
			husband_time = 0;
			wife_time = 0;
			intimacy = 0;
			reserved0 = 0;
			reserved1 = 0;
			reserved2 = 0;
			reserved3 = 0;
		}
		
		public override object Clone()
		{
			CoupleMember o = new CoupleMember();	
			o.marry_id = marry_id;
			o.husband = husband;
			o.wife = wife;
			o.remove_eng_timeout = remove_eng_timeout;
			o.remove_eng_sponser = remove_eng_sponser;
			o.wedding_index = wedding_index;
			o.marry_status = marry_status;
			o.husband_level = husband_level;
			o.wife_level = wife_level;
			o.husband_prof = husband_prof;
			o.wife_prof = wife_prof;
			o.husband_name = (Octets)husband_name.Clone();
			o.wife_name = (Octets)wife_name.Clone();
			o.husband_gender = husband_gender;
			o.wife_gender = wife_gender;
			o.divorce_timeout = divorce_timeout;
			o.divorce_sponser = divorce_sponser;
			o.husband_first = husband_first;
			o.wife_first = wife_first;
			o.husband_time = husband_time;
			o.wife_time = wife_time;
			o.intimacy = intimacy;
			o.reserved0 = reserved0;
			o.reserved1 = reserved1;
			o.reserved2 = reserved2;
			o.reserved3 = reserved3;		
			return o;
		}
		
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(marry_id);
			os.marshal(husband);
			os.marshal(wife);
			os.marshal(remove_eng_timeout);
			os.marshal(remove_eng_sponser);
			os.marshal(wedding_index);
			os.marshal(marry_status);
			os.marshal(husband_level);
			os.marshal(wife_level);
			os.marshal(husband_prof);
			os.marshal(wife_prof);
			// For each per-spouse field the husband's value comes before the wife's: levels, then
			// profs, names, genders and later the first flags and times.
			os.marshal(husband_name);
			os.marshal(wife_name);
			os.marshal(husband_gender);
			os.marshal(wife_gender);
			// The divorce pair follows the genders rather than sitting beside the removal pair,
			// and unmarshal must read it at this same position.
			os.marshal(divorce_timeout);
			os.marshal(divorce_sponser);
			os.marshal(husband_first);
			os.marshal(wife_first);
			os.marshal(husband_time);
			os.marshal(wife_time);
			os.marshal(intimacy);
			os.marshal(reserved0);
			os.marshal(reserved1);
			os.marshal(reserved2);
			os.marshal(reserved3);		
			return os;
		}
		
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref marry_id);
			os.unmarshal(ref husband);
			os.unmarshal(ref wife);
			os.unmarshal(ref remove_eng_timeout);
			os.unmarshal(ref remove_eng_sponser);
			os.unmarshal(ref wedding_index);
			os.unmarshal(ref marry_status);
			os.unmarshal(ref husband_level);
			os.unmarshal(ref wife_level);
			os.unmarshal(ref husband_prof);
			os.unmarshal(ref wife_prof);
			// Names are read into the existing Octets instances. Swapping husband_name and
			// wife_name here would exchange the two names without any error.
			os.unmarshal(husband_name);
			os.unmarshal(wife_name);
			os.unmarshal(ref husband_gender);
			os.unmarshal(ref wife_gender);
			os.unmarshal(ref divorce_timeout);
			os.unmarshal(ref divorce_sponser);
			os.unmarshal(ref husband_first);
			os.unmarshal(ref wife_first);
			os.unmarshal(ref husband_time);
			os.unmarshal(ref wife_time);
			os.unmarshal(ref intimacy);
			os.unmarshal(ref reserved0);
			os.unmarshal(ref reserved1);
			os.unmarshal(ref reserved2);
			os.unmarshal(ref reserved3);		
			return os;
		}
	}
}
