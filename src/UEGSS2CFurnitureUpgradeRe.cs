/*
 * Decodes a nested Furniture_Info_AddPreViewInfo record through its own UnMarshal, then deleteId;
 * the nested read must finish first because deleteId follows it in the stream.
 */
using GNET;
using GNET.Common;

public class UEGSS2CFurnitureUpgradeRe : UEGSCmd
{
	public UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo info;
	public int deleteId;

	public UEGSS2CFurnitureUpgradeRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_HOME_UPGRADE_FURNITURE_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		info = new UEGSS2CSyncFurnitureInfo.Furniture_Info_AddPreViewInfo();
		info.UnMarshal(os);
		deleteId = os.unmarshal_int();
	}
}
