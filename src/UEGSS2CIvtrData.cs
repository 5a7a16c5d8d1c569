using GNET.Common;

/// <summary>
/// The whole content of one host pack (UEHostPackSet.ResetPack): where is the IVTR_TYPE, then
/// its size and each slot in order: a tid (0 empty), and for an item its expire date, count, bind
/// state and detail data (int32 length, then the bytes UEIvtrItem.SetItemInfo reads).
/// </summary>
public class UEGSS2CIvtrData : UEGSCmd
{
	public byte where;
	public int size;
	public uint[] tids;
	public uint[] expires;
	public int[] counts;
	public uint[] bindStates;
	public byte[][] details;

	public UEGSS2CIvtrData()
		: base((int)UEGSCmdOpcode.GSCMD_S2C_IVTR_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		where = os.unmarshal_byte();
		size = os.unmarshal_int();
		if (size < 0)
		{
			throw new MarshalException();
		}
		tids = new uint[size];
		expires = new uint[size];
		counts = new int[size];
		bindStates = new uint[size];
		details = new byte[size][];
		for (int i = 0; i < size; i++)
		{
			tids[i] = os.unmarshal_uint();
			if (tids[i] != 0)
			{
				expires[i] = os.unmarshal_uint();
				counts[i] = os.unmarshal_int();
				bindStates[i] = os.unmarshal_uint();
				details[i] = os.unmarshal_bytes();
			}
		}
	}
}
