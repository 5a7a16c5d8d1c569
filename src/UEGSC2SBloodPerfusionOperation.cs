/*
 * Writes op and then skill_type after the base data. Going by the field comments, op 0 learns a
 * skill and op 1 cancels it.
 */
using GNET;
using GNET.Common;

public class UEGSC2SBloodPerfusionOperation : UEGSCmd
{

	public int op; //类型 0学习技能 1取消技能
	public int skill_type; //技能tid
	public UEGSC2SBloodPerfusionOperation() : base(191)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(op);
		os.marshal(skill_type);

		return os;
	}

}
