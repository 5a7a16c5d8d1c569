using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Game data both ways: command_data holds one game-server command, [ushort id][fields],
	/// little-endian (UEGSCmd.Marshal / UnMarshal); on the wire it is an Octets.
	/// </summary>
	public class LineData : Protocol
	{
		public const int PROTOCOL_TYPE = (int)UEngine.GlobalProtocolDef.GameDataSend;

		public OctetsStreamLE command_data;

		public LineData() : base(PROTOCOL_TYPE)
		{
			command_data = new OctetsStreamLE();
		}

		public override object Clone()
		{
			LineData o = new LineData();
			o.command_data = new OctetsStreamLE(command_data);
			return o;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal((Octets)command_data);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			command_data = new OctetsStreamLE(os.unmarshal_Octets());
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size <= 262144;
		}
	}
}
