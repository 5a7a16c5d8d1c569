/*
 * Returns a result code and one LeagueBriefInfo record, under a type code taken from the engine's
 * PtlTypes enum. marshal writes retcode before league_info, and unmarshal reads them in that
 * order. The record reads and writes its own contents.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: a league's brief info (UELeagueMan.OnLeagueDataReceived).
	/// </summary>
	public class LeagueBriefInfoGet_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTLEAGUEBRIEFINFOGET_RE;

		public int retcode;
		public LeagueBriefInfo league_info;

		public LeagueBriefInfoGet_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			// league_info is filled in place by unmarshal, since it is passed without ref, so it
			// must be constructed here.
			league_info = new LeagueBriefInfo();
		}

		public override object Clone()
		{
			LeagueBriefInfoGet_Re o = new LeagueBriefInfoGet_Re();
			o.retcode = retcode;
			o.league_info = (LeagueBriefInfo)league_info.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(league_info);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(league_info);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Sizes up to 1024 pass, and larger ones fail.
			return size <= 1024;
		}
	}
}
