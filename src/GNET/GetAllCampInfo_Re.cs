/*
 * Reply with a return code and a list of CampBoomInfo entries. The list is marshalled after the
 * code and read back in the same order. Clone calls Clone on the list, so the copy holds its own
 * vector object.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the strength of both camps, to choose one.
	/// </summary>
	public class GetAllCampInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETALLCAMPINFO_RE;

		public int retcode;
		public RpcDataVector<CampBoomInfo> camp_boom_infos;

		public GetAllCampInfo_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			// Created here because unmarshal fills this existing vector rather than assigning a
			// new one, so it must never be null.
			camp_boom_infos = new RpcDataVector<CampBoomInfo>();
		}

		public override object Clone()
		{
			GetAllCampInfo_Re o = new GetAllCampInfo_Re();
			o.retcode = retcode;
			o.camp_boom_infos = (RpcDataVector<CampBoomInfo>)camp_boom_infos.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(camp_boom_infos);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(camp_boom_infos);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 1024.
			return size <= 1024;
		}
	}
}
