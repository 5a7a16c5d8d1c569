using GNET;

/// <summary>
/// Message 240: use the item of a pack slot; where is the IVTR_TYPE, tid guards against a slot
/// that changed meanwhile.
/// </summary>
public class UEGSC2SUseItem : UEGSCmd
{
	public byte where;
	public short index;
	public uint tid;

	public UEGSC2SUseItem() : base(240)
	{
	}

	public override GNET.Common.OctetsStreamLE Marshal()
	{
		GNET.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(where);
		os.marshal(index);
		os.marshal(tid);
		return os;
	}
}
