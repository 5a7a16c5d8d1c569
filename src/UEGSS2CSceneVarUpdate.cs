using GNET.Common;

public class UEGSS2CSceneVarUpdate : UEGSCmd
{
	public class Data
	{
		public int GetEnumerator;

		public void UnMarshal(OctetsStreamLE os)
		{
			GetEnumerator = os.unmarshal_int();
		}
	}

	public Data data;

	public UEGSS2CSceneVarUpdate()
		: base((int)gss2c.SCENE_VAR_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		data = new Data();
		data.UnMarshal(os);
	}
}
