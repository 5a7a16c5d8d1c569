/*
 * Reads a uint horcruxId, an int count followed by that many star bytes, then an int slot.
 */
using GNET;
using GNET.Common;

public class UEGSS2CHorcruxUpgrade : UEGSCmd
{
	public uint horcruxId;
	public byte[] horcruxStar;
	public int slot;

	public UEGSS2CHorcruxUpgrade()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HORCRUX_UPGRADE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		horcruxId = os.unmarshal_uint();
		int horcruxStar_count = os.unmarshal_int();
		horcruxStar = new byte[horcruxStar_count];
		for (int i = 0; i < horcruxStar_count; i++)
		{
			horcruxStar[i] = os.unmarshal_byte();
		}
		// slot follows the star bytes, so it is read only after the loop has taken all count
		// bytes.
		slot = os.unmarshal_int();
	}
}
