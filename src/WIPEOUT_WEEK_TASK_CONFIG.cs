/*
 * Reads exactly 30 task entries of task_id, item_tid and item_num (12 bytes each, 360 in all),
 * writing straight into the struct elements of taskInfos.
 */
using System.IO;
public class WIPEOUT_WEEK_TASK_CONFIG : DATA_CONFIG
{
    public struct TASK_INFO
    {
        public uint task_id;            // 固定30个，如果没有对应的就配置为0
        public uint item_tid;            // 击杀的怪物ID
        public int item_num;                // 物品数量
    }
    public TASK_INFO[] taskInfos = new TASK_INFO[30];
    public override void load_data(BinaryReader br)
    {
        for(int i=0; i < taskInfos.Length; ++i)
        {
            taskInfos[i].task_id = br.ReadUInt32();
            taskInfos[i].item_tid = br.ReadUInt32();
            taskInfos[i].item_num = br.ReadInt32();
        }
    }
}
