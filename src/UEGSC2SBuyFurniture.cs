/*
 * Serializes buyType, then size, then one record per list entry, and each record is written into
 * the same stream by BuyInfo.Marshal.
 */
using System.Collections.Generic;
using GNET;
using GNET.Common;

public class UEGSC2SBuyFurniture : UEGSCmd
{
	
	public class BuyInfo{
		// 朝向
		public int dir;
		public int cellX;
		public int cellZ;
		// 状态
		public int statu;
		// 家具tid
		public int tid;
		/// <summary>
		/// This value is sent as -1 unless it is set before Marshal.
		/// </summary>
		public int previewId = -1;
		public BuyInfo(){
		}
		public GNET.Common.OctetsStreamLE Marshal(GNET.Common.OctetsStreamLE os){
			os.marshal(dir);
			os.marshal(cellX);
			os.marshal(cellZ);
			os.marshal(statu);
			os.marshal(tid);
			os.marshal(previewId);
			return os;
		}
	}
	
	public int buyType;
	public int size;
	public List<BuyInfo> info = new List<BuyInfo>();
	
	public UEGSC2SBuyFurniture() : base(163)
	{
    }
    
    public override GNET.Common.OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(buyType);
		os.marshal(size);
		// The loop counts with size, not info.Count, so a size larger than the list throws. A null
		// entry is skipped and writes no record.
		for (int i = 0;i < size;i++){
			if ( info[i] != null ){
				info[i].Marshal(os);
			}
		}

		return os;
	}
    
    
}
