using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Server to client: the role is on the line now (UEHostPlayer.OnPlayerChangeLine_Re), or the retcode why not.
	/// </summary>
	public class PlayerChangeLine_Re : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTPLAYERCHANGELINE_RE;

		public int retcode;
		public int line_id;

		public PlayerChangeLine_Re() : base(PROTOCOL_TYPE)
		{
			retcode = 0;
			line_id = 0;
		}

		public override object Clone()
		{
			PlayerChangeLine_Re o = new PlayerChangeLine_Re();
			o.retcode = retcode;
			o.line_id = line_id;
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(line_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref line_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 64;
		}
	}
}
