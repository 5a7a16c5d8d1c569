/*
 * Decodes activity award data in a fixed order: the base fields, a count-prefixed list of
 * AwardInfo, a count-prefixed list of NumberInfo, then one byte into all. Each NumberInfo carries
 * its own count-prefixed list of IndexInfo, so the lists nest two deep. Every UnMarshal must keep
 * this read order, because nothing in the stream marks where a field ends.
 */
using GNET.Common;

public class UEGSS2CActivityAwardInfo : UEGSCmd
{
	public class NumberInfo
	{
		public uint tid;
		public IndexInfo[] idx_infos;

		public void UnMarshal(OctetsStreamLE os)
		{
			tid = os.unmarshal_uint();
			// The tid is read before this entry's own IndexInfo count. A count of 0 gives an empty
			// array rather than null.
			int idx_infos_count = os.unmarshal_int();
			idx_infos = new IndexInfo[idx_infos_count];
			for (int i = 0; i < idx_infos_count; i++)
			{
				idx_infos[i] = new IndexInfo();
				idx_infos[i].UnMarshal(os);
			}
		}
	}

	public class AwardInfo
	{
		public uint tid;
		public byte award_qualification;
		public int award_value;
		public int award_idx;
		public int award_mask;
		public int last_award_time;

		public void UnMarshal(OctetsStreamLE os)
		{
			tid = os.unmarshal_uint();
			// award_qualification is a single byte, read between the uint tid and four ints.
			award_qualification = os.unmarshal_byte();
			award_value = os.unmarshal_int();
			award_idx = os.unmarshal_int();
			award_mask = os.unmarshal_int();
			last_award_time = os.unmarshal_int();
		}
	}

	public class IndexInfo
	{
		public int index;
		public int number;

		public void UnMarshal(OctetsStreamLE os)
		{
			index = os.unmarshal_int();
			number = os.unmarshal_int();
		}
	}

	public AwardInfo[] info;
	public NumberInfo[] number_infos;
	public byte all;

	public UEGSS2CActivityAwardInfo()
		: base(UEGsCmdType.GSC_ACTIVITY_AWARD_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int info_count = os.unmarshal_int();
		info = new AwardInfo[info_count];
		for (int i = 0; i < info_count; i++)
		{
			info[i] = new AwardInfo();
			info[i].UnMarshal(os);
		}
		int number_infos_count = os.unmarshal_int();
		number_infos = new NumberInfo[number_infos_count];
		for (int i = 0; i < number_infos_count; i++)
		{
			number_infos[i] = new NumberInfo();
			number_infos[i].UnMarshal(os);
		}
		all = os.unmarshal_byte();
	}
}
