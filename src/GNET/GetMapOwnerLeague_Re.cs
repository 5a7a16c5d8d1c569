/*
 * Reply made of a single vector of MapOwnerLeague, with no return code. unmarshal fills the vector
 * built in the constructor, and Clone gives the copy its own vector.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the league holding each map (UEGameRun.MapIDLeagugeOccupationID).
	/// </summary>
	public class GetMapOwnerLeague_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETMAPOWNERLEAGUE_RE;

		public RpcDataVector<MapOwnerLeague> owners;

		public GetMapOwnerLeague_Re() : base(PROTOCOL_TYPE)
		{
			// Must exist before unmarshal, which fills it in place.
			owners = new RpcDataVector<MapOwnerLeague>();
		}

		public override object Clone()
		{
			GetMapOwnerLeague_Re o = new GetMapOwnerLeague_Re();
			o.owners = (RpcDataVector<MapOwnerLeague>)owners.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(owners);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(owners);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 4096.
			return size <= 4096;
		}
	}
}
