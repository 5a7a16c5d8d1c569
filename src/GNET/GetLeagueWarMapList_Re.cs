/*
 * Reply with a return code and an IntVector of map template ids, with the code written first. The
 * vector is filled in place during unmarshal, and Clone gives the copy its own vector through
 * Clone.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the template ids of the league war maps.
	/// </summary>
	public class GetLeagueWarMapList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETLEAGUEWARMAPLIST_RE;

		public int retcode;
		public IntVector maps_tid;

		public GetLeagueWarMapList_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			// Created up front because unmarshal fills it instead of assigning a new one.
			maps_tid = new IntVector();
		}

		public override object Clone()
		{
			GetLeagueWarMapList_Re o = new GetLeagueWarMapList_Re();
			o.retcode = retcode;
			o.maps_tid = (IntVector)maps_tid.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(maps_tid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(maps_tid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 4096.
			return size <= 4096;
		}
	}
}
