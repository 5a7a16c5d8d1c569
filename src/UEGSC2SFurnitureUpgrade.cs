/*
 * Writes eight fields after the base data in declaration order. Reordering the marshal calls
 * changes the layout that is sent.
 */
using GNET;
using GNET.Common;

public class UEGSC2SFurnitureUpgrade : UEGSCmd
{
	// 朝向
	public int dir;
	public int cellX;
	public int cellZ;
	// 状态
	public int statu;
	public uint gain_id;
	public uint config_id;
	/// <summary>
	/// This value is sent as -1 unless it is set before Marshal.
	/// </summary>
	public int previewId = -1;
	// 配方index
	public int preindex;
	public UEGSC2SFurnitureUpgrade() : base(192)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(dir);
		os.marshal(cellX);
		os.marshal(cellZ);
		os.marshal(statu);
		os.marshal(gain_id);
		os.marshal(config_id);
		os.marshal(previewId);
		os.marshal(preindex);

		return os;
	}
}
