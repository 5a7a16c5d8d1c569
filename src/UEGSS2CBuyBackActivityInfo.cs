/*
 * Decodes buy-back activity data inside the GNET namespace: an int count, then that many Info
 * entries, each a uint tid followed by an int times.
 */
using GNET;
using GNET.Common;

namespace GNET
{
public class UEGSS2CBuyBackActivityInfo : UEGSCmd
{
	public class Info
	{
		public uint tid;
		public int times;

		public void UnMarshal(OctetsStreamLE os)
		{
			tid = os.unmarshal_uint();
			times = os.unmarshal_int();
		}
	}

	public Info[] infos;

	public UEGSS2CBuyBackActivityInfo()
		: base(UEGsCmdType.GSC_BUY_BACK_ACTIVITY_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		int infos_count = os.unmarshal_int();
		infos = new Info[infos_count];
		for (int i = 0; i < infos_count; i++)
		{
			infos[i] = new Info();
			infos[i].UnMarshal(os);
		}
	}
}
}
