/*
 * Decodes a list of player names, each read as a Unicode string.
 */
using GNET.Common;

public class UEGSS2CBloodPlayerNotLogin : UEGSCmd
{
	public class Info
	{
		public string name;

		public void UnMarshal(OctetsStreamLE os)
		{
			name = os.unmarshal_String("Unicode");
		}
	}

	public int player_count;
	public Info[] infos;

	public UEGSS2CBloodPlayerNotLogin()
		: base(302)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// player_count is kept as a field and also sets the array length, so infos.Length equals
		// it after decoding.
		player_count = os.unmarshal_int();
		infos = new Info[player_count];
		for (int i = 0; i < player_count; i++)
		{
			infos[i] = new Info();
			infos[i].UnMarshal(os);
		}
	}
}
