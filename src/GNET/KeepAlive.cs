/*
 * Message 97 carrying a single sbyte, code, which marshal writes and unmarshal reads back.
 */
namespace GNET
{

	
	public class KeepAlive : Protocol
	{
		public const int PROTOCOL_TYPE = 97;

		public sbyte code;

		public KeepAlive() : base(PROTOCOL_TYPE)
		{
			code = 0;
		}

		public override object Clone()
		{
			return new KeepAlive(){code = code,};
		}

		public override GNET.Common.OctetsStream marshal(GNET.Common.OctetsStream os)
		{
			os.marshal(code);
			return os;
		}

		public override GNET.Common.OctetsStream unmarshal(GNET.Common.OctetsStream os)
		{
			os.unmarshal(ref code);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// The limit is 16, so a size of 17 is rejected.
			return size <= 16;
		}
	}
}
