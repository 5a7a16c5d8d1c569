using GNET.Common;

/// <summary>
/// An item shown in a chat line, read from the line's data: [u16 cmd_id][i32 type][i32 expire_date]
/// [i32 state][u16 size][size bytes of item content], little-endian. cmd_id 0 is an inventory item.
/// </summary>
public class ChatEquipItemS2C
{
	public ushort cmd_id;
	public int type;
	public int expire_date;
	public uint state;
	public byte[] content;

	public void Unmarshal(OctetsStreamLE os)
	{
		cmd_id = os.unmarshal_ushort();
		type = os.unmarshal_int();
		expire_date = os.unmarshal_int();
		state = os.unmarshal_uint();
		ushort size = os.unmarshal_ushort();
		content = new byte[size];
		for (int i = 0; i < size; ++i)
		{
			content[i] = os.unmarshal_byte();
		}
	}
}
