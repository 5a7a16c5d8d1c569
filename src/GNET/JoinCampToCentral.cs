/*
 * Message 1125 carrying roleid, cluster_id, camp_id, boom and op, encoded in that order. It holds
 * the byte camp_id also found in JoinCamp and adds cluster_id, boom and op as ints. No field is a
 * reference type, so Clone is a plain copy.
 */
namespace GNET
{

	
	/// <summary>
	/// [GameGate发往GAS]玩家参加战营
	/// </summary>
	public class JoinCampToCentral : Protocol
	{
		/// <summary>
		/// [GameGate发往GAS]玩家参加战营
		/// </summary>
		public const int PROTOCOL_TYPE = 1125;

		public long roleid;
		public int cluster_id;
		public byte camp_id;
		public int boom;
		public int op;

		public JoinCampToCentral() : base(PROTOCOL_TYPE)
		{
			roleid = 0L;
			cluster_id = 0;
			camp_id = 0;
			boom = 0;
			op = 0;
		}

		public override object Clone()
		{
			return new JoinCampToCentral(){roleid = roleid,cluster_id = cluster_id,camp_id = camp_id,boom = boom,op = op,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(cluster_id);
			os.marshal(camp_id);
			os.marshal(boom);
			os.marshal(op);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref cluster_id);
			os.unmarshal(ref camp_id);
			os.unmarshal(ref boom);
			os.unmarshal(ref op);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Sizes up to 256 pass, as for JoinCamp.
			return size <= 256;
		}
	}
}
