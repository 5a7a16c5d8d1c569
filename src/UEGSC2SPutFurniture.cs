/*
 * Writes index first, followed by the same placement fields as a furniture purchase record but
 * without previewId, all after the base data.
 */
using GNET;
using GNET.Common;

public class UEGSC2SPutFurniture : UEGSCmd
{

	public int index;
	// 朝向
	public int dir;
	public int cellX;
	public int cellZ;
	// 状态
	public int statu;
	// 家具tid
	public int tid;
	
	public UEGSC2SPutFurniture() : base(164)
	{
    }
    
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(index);
		os.marshal(dir);
		os.marshal(cellX);
		os.marshal(cellZ);
		os.marshal(statu);
		os.marshal(tid);
		
		return os;
	}
}
