/*
 * Parses the player's titles: after the base fields, the current title, a 32-bit count, then that
 * many pairs of title and expiry time, the same pair layout as the add-title command.
 */
using GNET.Common;

public class UEGSS2CTitleList : UEGSCmd
{
	public class Title_Info
	{
		public int title;
		public int expire_time;

		public void UnMarshal(OctetsStreamLE os)
		{
			title = os.unmarshal_int();
			expire_time = os.unmarshal_int();
		}
	}

	public int cur_title;
	public int count;
	public Title_Info[] titles;

	public UEGSS2CTitleList()
		: base((int)Cmd.eCmdPlayerTitleList)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		cur_title = os.unmarshal_int();
		count = os.unmarshal_int();
		titles = new Title_Info[count];
		for (int i = 0; i < count; i++)
		{
			titles[i] = new Title_Info();
			titles[i].UnMarshal(os);
		}
	}
}
