/*
 * Sends the single taskId value after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SWipeoutWeekTask : UEGSCmd
{
	public int taskId;
	public UEGSC2SWipeoutWeekTask() : base(187)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(taskId);

		return os;
	}
}
