/*
 * Reads a uint id, a count-prefixed byte array of stars, then bless as a float, and level and
 * result as ints.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHorcruxBreak : UEGSCmd
{
	public uint horcruxId;
	public byte[] horcruxStar;
	public float bless;
	public int level;
	public int result;

	public UEGSS2CHorcruxBreak()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_BREAK)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		horcruxId = os.unmarshal_uint();
		int horcruxStar_count = os.unmarshal_int();
		// Each star is one byte read in turn; a count of 3 reads three bytes before bless.
		horcruxStar = new byte[horcruxStar_count];
		for (int i = 0; i < horcruxStar_count; i++)
		{
			horcruxStar[i] = os.unmarshal_byte();
		}
		bless = os.unmarshal_float();
		level = os.unmarshal_int();
		result = os.unmarshal_int();
	}
}
