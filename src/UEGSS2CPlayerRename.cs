/*
 * Parses a rename: base fields, the 64-bit player id, then the new name, read with the encoding
 * name "Unicode".
 */
using GNET.Common;

public class UEGSS2CPlayerRename : UEGSCmd
{
	public long playerID;
	public string newName;

	public UEGSS2CPlayerRename()
		: base((int)Cmd.eCmdPlayerRename)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		playerID = os.unmarshal_long();
		newName = os.unmarshal_String("Unicode");
	}
}
