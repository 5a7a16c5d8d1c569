/*
 * Writes wing_tid, pointIndex and then isSave after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SWingQuenchingResultConfirm : UEGSCmd
{
    
	public int wing_tid;
	public int pointIndex;
	public bool isSave;

	public UEGSC2SWingQuenchingResultConfirm() : base(193)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(wing_tid);
		os.marshal(pointIndex);
		os.marshal(isSave);
		return os;
	}

}
