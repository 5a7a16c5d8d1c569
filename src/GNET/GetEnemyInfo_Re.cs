/*
 * Reply whose only content is a vector of EnemyInfo. There is no return code, so the first bytes
 * read belong to the vector itself. Clone clones that vector.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the roles that killed the role (DlgMap.RefreshEnemy).
	/// </summary>
	public class GetEnemyInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETENEMYINFO_RE;

		public RpcDataVector<EnemyInfo> enemies;

		public GetEnemyInfo_Re() : base(PROTOCOL_TYPE)
		{
			// Created here because unmarshal fills this object instead of assigning one.
			enemies = new RpcDataVector<EnemyInfo>();
		}

		public override object Clone()
		{
			GetEnemyInfo_Re o = new GetEnemyInfo_Re();
			o.enemies = (RpcDataVector<EnemyInfo>)enemies.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(enemies);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(enemies);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 4096.
			return size <= 4096;
		}
	}
}
