/*
 * Parses a furniture placement reply as one plain Furniture_Info record, six ints, without the
 * preview id that the sync list adds.
 */
using GNET;
using GNET.Common;

public class UEGSS2CPutFurnitureRe : UEGSCmd
{
	public UEGSS2CSyncFurnitureInfo.Furniture_Info info;

	public UEGSS2CPutFurnitureRe()
		: base((int)PROTOCOL_TYPE.GSP_TYPE_FURNITURE_PUT_RE)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		info = new UEGSS2CSyncFurnitureInfo.Furniture_Info();
		info.UnMarshal(os);
	}
}
