/*
 * Reads ten livable levels of five ints each, 200 bytes, into an array of structs.
 */
using System.IO;
public class HOME_LIVABLE_LEVEL_CONFIG : DATA_CONFIG
{
    public struct livable_info
    {
        public int            nameId;                      //描述ID
        public int            livable_point;               //宜居度值
        public int           recover_vital;               //宜居度日体力回复值
        public int            wipeout_week_task_max_num;   //每周公共任务上限
        public int            gift_refresh_limit;          //来访礼包刷新限制
    }

	public livable_info[]		need_charge = new livable_info[10];		// 宜居度显示等级

	public override void load_data(BinaryReader br)
	{
        for(int i=0; i<need_charge.Length; ++i)
        {
            // The values go straight into need_charge[i], because indexing an array of structs
            // gives the stored element itself. Copying the element to a local first would leave
            // the array at zero.
            need_charge[i].nameId = br.ReadInt32();
            need_charge[i].livable_point = br.ReadInt32();
            need_charge[i].recover_vital = br.ReadInt32();
            need_charge[i].wipeout_week_task_max_num = br.ReadInt32();
            need_charge[i].gift_refresh_limit = br.ReadInt32();
        }
	}
}
