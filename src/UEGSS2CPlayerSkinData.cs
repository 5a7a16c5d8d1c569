/*
 * Parses the player's skin list: after the base fields, the current skin id, a 32-bit count, then
 * that many pairs of skin id and end time.
 */
using GNET.Common;

public class UEGSS2CPlayerSkinData : UEGSCmd
{
	public class Skin_Info
	{
		public uint skin_id;
		public int end_time;

		public void UnMarshal(OctetsStreamLE os)
		{
			skin_id = os.unmarshal_uint();
			end_time = os.unmarshal_int();
		}
	}

	public uint cur_skin;
	public int count;
	public Skin_Info[] skins;

	public UEGSS2CPlayerSkinData()
		: base((int)gss2c.PLAYER_SKIN_DATA)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		cur_skin = os.unmarshal_uint();
		count = os.unmarshal_int();
		// A count of 0 gives an empty array, and a negative count throws OverflowException here.
		skins = new Skin_Info[count];
		for (int i = 0; i < count; i++)
		{
			skins[i] = new Skin_Info();
			skins[i].UnMarshal(os);
		}
	}
}
