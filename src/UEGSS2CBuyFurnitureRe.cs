/*
 * Decodes a furniture purchase reply: a count-prefixed list followed by the buyType int. The list
 * entries reuse UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo and its UnMarshal.
 */
using GNET;
using GNET.Common;

public class UEGSS2CBuyFurnitureRe : UEGSCmd
{
	public class Info
	{
		public int previewId;

		public void UnMarshal(OctetsStreamLE os)
		{
			previewId = os.unmarshal_int();
		}
	}

	public UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo[] infos;
	public int buyType;

	public UEGSS2CBuyFurnitureRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_BUY_FURNITURE_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// The entry layout is defined by that other class, so any change there also changes how
		// this reply is read.
		int infos_count = os.unmarshal_int();
		infos = new UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo[infos_count];
		for (int i = 0; i < infos_count; i++)
		{
			infos[i] = new UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo();
			infos[i].UnMarshal(os);
		}
		buyType = os.unmarshal_int();
	}
}
