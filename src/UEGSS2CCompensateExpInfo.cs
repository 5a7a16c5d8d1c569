/*
 * Decodes compensation experience: a count, then that many Compensate_Info entries, each a byte
 * type, an int days and a long exp.
 */
using GNET.Common;

public class UEGSS2CCompensateExpInfo : UEGSCmd
{
	public class Compensate_Info
	{
		public byte type;
		public int days;
		public long exp;

		public void UnMarshal(OctetsStreamLE os)
		{
			type = os.unmarshal_byte();
			days = os.unmarshal_int();
			exp = os.unmarshal_long();
		}
	}

	public int count;
	public Compensate_Info[] infos;

	public UEGSS2CCompensateExpInfo()
		: base((int)gss2c.COMPENSATE_EXP_INFO)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// count is kept as a field and also sets the array length, so infos.Length equals it after
		// decoding.
		count = os.unmarshal_int();
		infos = new Compensate_Info[count];
		for (int i = 0; i < count; i++)
		{
			infos[i] = new Compensate_Info();
			infos[i].UnMarshal(os);
		}
	}
}
