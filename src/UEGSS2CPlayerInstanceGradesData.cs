/*
 * Parses per-instance grades: after the base fields, a 32-bit count followed by that many pairs of
 * instance tid and grade.
 */
using GNET.Common;

public class UEGSS2CPlayerInstanceGradesData : UEGSCmd
{
	public class Grade
	{
		public uint instance_tid;
		public int grade;

		public void UnMarshal(OctetsStreamLE os)
		{
			instance_tid = os.unmarshal_uint();
			grade = os.unmarshal_int();
		}
	}

	public int count;
	public Grade[] grades;

	public UEGSS2CPlayerInstanceGradesData()
		: base(109)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count = os.unmarshal_int();
		// A count of zero leaves an empty array; a negative count throws here, before any pair is
		// read.
		grades = new Grade[count];
		for (int i = 0; i < count; i++)
		{
			grades[i] = new Grade();
			grades[i].UnMarshal(os);
		}
	}
}
