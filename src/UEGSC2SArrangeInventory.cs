using GNET;

/// <summary>
/// Message 241: ask the server to sort one pack (IVTR_TYPE in where); it answers with the pack's
/// new content.
/// </summary>
public class UEGSC2SArrangeInventory : UEGSCmd
{
	public byte where;

	public UEGSC2SArrangeInventory() : base(241)
	{
	}

	public override GNET.Common.OctetsStreamLE Marshal()
	{
		GNET.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(where);
		return os;
	}
}
