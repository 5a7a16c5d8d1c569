/*
 * Reads four ints after the base fields in the order index, result, slot, packSlot, which must
 * match the sender's order.
 */
using GNET.Common;

public class UEGSS2CGemRemoveResult : UEGSCmd
{
	public int index;
	public int result;
	public int slot;
	public int packSlot;

	public UEGSS2CGemRemoveResult()
		: base((int)gss2c.REMOVE_GEM_REUSLT)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		index = os.unmarshal_int();
		result = os.unmarshal_int();
		slot = os.unmarshal_int();
		packSlot = os.unmarshal_int();
	}
}
