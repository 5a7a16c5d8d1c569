/*
 * Decodes an int count, that many gift_info pairs of uint tid and int cnt, then giftbag_type.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHomeVistorGatherResult : UEGSCmd
{
	public class gift_info
	{
		public uint tid;
		public int cnt;

		public void UnMarshal(OctetsStreamLE os)
		{
			tid = os.unmarshal_uint();
			cnt = os.unmarshal_int();
		}
	}

	public gift_info[] infos;
	public int giftbag_type;

	public UEGSS2CHomeVistorGatherResult()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_VISTOR_GATHER_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int infos_count = os.unmarshal_int();
		infos = new gift_info[infos_count];
		for (int i = 0; i < infos_count; i++)
		{
			infos[i] = new gift_info();
			infos[i].UnMarshal(os);
		}
		// giftbag_type sits after the whole list, so it can only be read once every entry has been
		// consumed.
		giftbag_type = os.unmarshal_int();
	}
}
