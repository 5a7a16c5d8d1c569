/*
 * Reply with a return code and a remain_time int, marshalled and unmarshalled in that order. Clone
 * copies both values.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: seconds left of the league activity.
	/// </summary>
	public class GetLeagueActivityCfg_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETLEAGUEACTIVITYCFG_RE;

		public int retcode;
		/// <summary>
		/// A plain signed int, so a negative value can be decoded and nothing here rejects it.
		/// </summary>
		public int remain_time;

		public GetLeagueActivityCfg_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			remain_time = 0;
		}

		public override object Clone()
		{
			GetLeagueActivityCfg_Re o = new GetLeagueActivityCfg_Re();
			o.retcode = retcode;
			o.remain_time = remain_time;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(remain_time);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref remain_time);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 256.
			return size <= 256;
		}
	}
}
