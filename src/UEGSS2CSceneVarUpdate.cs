using System.Collections.Generic;
using GNET.Common;

/// <summary>
/// The scene's variables that changed: an int32 count, then each [int32 key][int32 value].
/// </summary>
public class UEGSS2CSceneVarUpdate : UEGSCmd
{
	public Dictionary<int, int> data;

	public UEGSS2CSceneVarUpdate()
		: base((int)gss2c.SCENE_VAR_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		data = new Dictionary<int, int>();
		int count = os.unmarshal_int();
		for (int i = 0; i < count; i++)
		{
			int key = os.unmarshal_int();
			data[key] = os.unmarshal_int();
		}
	}
}
