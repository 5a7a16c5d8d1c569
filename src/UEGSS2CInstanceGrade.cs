/*
 * Reads six values after the base fields: used_time, exp, first_money and grade as ints, inst_id
 * as a uint, then is_first_3star as an int.
 */
using GNET.Common;

public class UEGSS2CInstanceGrade : UEGSCmd
{
	public int used_time;
	public int exp;
	public int first_money;
	public int grade;
	public uint inst_id;
	public int is_first_3star;

	public UEGSS2CInstanceGrade()
		: base(108)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		used_time = os.unmarshal_int();
		exp = os.unmarshal_int();
		first_money = os.unmarshal_int();
		grade = os.unmarshal_int();
		inst_id = os.unmarshal_uint();
		is_first_3star = os.unmarshal_int();
	}
}
