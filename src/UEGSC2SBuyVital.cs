using GNET;

/// <summary>
/// Message 243: buy one step of stamina, with the stamina item when use_item is 1, else with
/// diamonds; free 1 for a free step given by a daily task.
/// </summary>
public class UEGSC2SBuyVital : UEGSCmd
{
	public byte use_item;
	public byte free;

	public UEGSC2SBuyVital() : base(243)
	{
	}

	public override GNET.Common.OctetsStreamLE Marshal()
	{
		GNET.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(use_item);
		os.marshal(free);
		return os;
	}
}
