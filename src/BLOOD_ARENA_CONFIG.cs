/*
 * Reads the blood arena settings: four ints, three tid tables of 5, 30 and 30 entries, a buff
 * count, 15 buff/icon pairs, a section count and 15 unsigned section ids. In this code buff_num
 * and section_num are only stored; every fixed slot is read whatever they hold, 116 four-byte
 * values in total.
 */
using System.IO;

public class BLOOD_ARENA_CONFIG : DATA_CONFIG
{
    public class BuffIconInfo
    {
        public int buff_id;
        public int icon_id;
    }

    public struct Section_Infos
    {
        public uint id;
    }
    public int instance_tid;            //血池场景副本id
    public int bind_cash_per_token;     //每个令牌价值的点券
    public int revive_hp_percent;       //复活功能，恢复血百分比
    public int hp_revert_percent;       //每秒自动增加血百分比
    public int[] NPC_tid = new int[5];             //血池场景怪物tid
    public int[] pl_NPC_tid = new int[30];          //血池场景角色tid
    public int[] blood_NPC_tid = new int[30];       //血池场景血池tid
    public int buff_num;                //每个怪物id最大拥有buff数量
    public BLOOD_ARENA_CONFIG.BuffIconInfo[] bufficons = new BLOOD_ARENA_CONFIG.BuffIconInfo[15];
    public int section_num;         //段位个数
    public BLOOD_ARENA_CONFIG.Section_Infos[] section_infos = new BLOOD_ARENA_CONFIG.Section_Infos[15];

    public override void load_data(BinaryReader br)
    {
        instance_tid = br.ReadInt32();
        bind_cash_per_token = br.ReadInt32();
        revive_hp_percent = br.ReadInt32();
        hp_revert_percent = br.ReadInt32();
        for (int i = 0; i < NPC_tid.Length; ++i)
        {
            NPC_tid[i] = br.ReadInt32();
        }

        for (int i = 0; i < pl_NPC_tid.Length; ++i)
        {
            pl_NPC_tid[i] = br.ReadInt32();
        }

        for (int i = 0; i < blood_NPC_tid.Length; ++i)
        {
            blood_NPC_tid[i] = br.ReadInt32();
        }

        buff_num = br.ReadInt32();

        for (int i = 0; i < bufficons.Length; ++i)
        {
            // BuffIconInfo is a class, so each slot starts null and needs its own instance before
            // its fields can be set; Section_Infos below is a struct and needs none.
            bufficons[i] = new BLOOD_ARENA_CONFIG.BuffIconInfo();
            bufficons[i].buff_id = br.ReadInt32();
            bufficons[i].icon_id = br.ReadInt32();
        }

        section_num = br.ReadInt32();

        // With the array present, exactly 15 uints are consumed here.
        if (this.section_infos != null)
        {
            for (int i = 0; i < this.section_infos.Length; ++i)
            {
                this.section_infos[i].id = br.ReadUInt32();
            }
        }
    }
}
