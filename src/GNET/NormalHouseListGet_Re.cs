/*
 * Returns a result code, the world_id it answers for and the HouseItem list, under a type code
 * taken from the engine's PtlTypes enum. marshal and unmarshal use the order retcode, world_id,
 * house_item_vector.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the houses of a home world.
	/// </summary>
	public class NormalHouseListGet_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTNORMALHOUSELISTGET_RE;

		public int retcode;
		public int world_id;
		public RpcDataVector<HouseItem> house_item_vector;

		public NormalHouseListGet_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			world_id = 0;
			// The vector is filled in place by unmarshal without ref, so it must be created here.
			house_item_vector = new RpcDataVector<HouseItem>();
		}

		public override object Clone()
		{
			NormalHouseListGet_Re o = new NormalHouseListGet_Re();
			o.retcode = retcode;
			o.world_id = world_id;
			// The vector is taken from its own Clone() result.
			o.house_item_vector = (RpcDataVector<HouseItem>)house_item_vector.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(world_id);
			os.marshal(house_item_vector);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref world_id);
			os.unmarshal(house_item_vector);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// The limit of 65536 leaves room for the variable-length house list.
			return size <= 65536;
		}
	}
}
