/*
 * Writes wingTid and pointIndex, then five elementWings values, then isTypeOnly last, even though
 * isTypeOnly is declared before the array.
 */
using GNET;
using GNET.Common;

public class UEGSC2SWingQuenching : UEGSCmd
{

	// 翅膀ID
	public int wingTid;
	// 转换点
	public int pointIndex;
	// 是否只转换
	public bool isTypeOnly;
	// 根据翅膀序列包含的类型对应索引
	public int[] elementWings = new int[5];
	public UEGSC2SWingQuenching() : base(190)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(wingTid);
		os.marshal(pointIndex);
		// Exactly five entries are always written, so a replacement array shorter than five
		// throws.
		for (int i = 0; i < 5; i++)
		{
		    os.marshal(elementWings[i]);
		}
		os.marshal(isTypeOnly);
		return os;
	}

}
