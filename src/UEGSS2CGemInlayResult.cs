/*
 * Reads four ints in the fixed order index, result, gem_Index, slot after the base fields; the
 * read order is the wire order.
 */
using GNET.Common;

public class UEGSS2CGemInlayResult : UEGSCmd
{
	public int index;
	public int result;
	public int gem_Index;
	public int slot;

	public UEGSS2CGemInlayResult()
		: base((int)gss2c.INLAY_GEM_RESULT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		index = os.unmarshal_int();
		result = os.unmarshal_int();
		gem_Index = os.unmarshal_int();
		slot = os.unmarshal_int();
	}
}
