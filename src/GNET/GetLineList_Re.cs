/*
 * Reply holding only a vector of LineInfo, with no return code. The vector is created up front
 * because unmarshal fills it in place, and Clone clones it.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
	/// <summary>
	/// Server to client: the lines of the server with their load (DlgMap.RefreshLine).
	/// </summary>
	public class GetLineList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETLINELIST_RE;

		public RpcDataVector<LineInfo> lines;

		public GetLineList_Re() : base(PROTOCOL_TYPE)
		{
			lines = new RpcDataVector<LineInfo>();
		}

		public override object Clone()
		{
			GetLineList_Re o = new GetLineList_Re();
			o.lines = (RpcDataVector<LineInfo>)lines.Clone();
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(lines);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(lines);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Returns false for any size above 4096.
			return size <= 4096;
		}
	}
}
