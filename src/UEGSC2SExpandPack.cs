using GNET;

/// <summary>
/// Message 245: open count more slots of a pack (IVTR_TYPE in where), paid with the pack
/// expanding item (SPECIAL_ID_CONFIG.expand_pack_cost_item), one a slot.
/// </summary>
public class UEGSC2SExpandPack : UEGSCmd
{
	public byte where;
	public short count;

	public UEGSC2SExpandPack() : base(245)
	{
	}

	public override GNET.Common.OctetsStreamLE Marshal()
	{
		GNET.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(where);
		os.marshal(count);
		return os;
	}
}
