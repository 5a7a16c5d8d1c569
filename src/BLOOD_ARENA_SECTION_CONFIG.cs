/*
 * Reads one blood arena section record: the three per-player token counts first, then five int
 * settings, four award triples, two buff counts and two ten-entry tables of id, weight and price
 * triples for stacking and non-stacking buffs. That is 3 + 5 + 12 + 2 + 60 = 82 ints, read in
 * stream order rather than declaration order.
 */
using System.IO;

public class BLOOD_ARENA_SECTION_CONFIG : DATA_CONFIG
{
    public struct award_infos
    {
        public int award_type;
        public int award_item_tid;
        public int award_item_num;
    }

    public struct Buff_Cumulative
    {
        public int id;
        public int weight;
        public int price;
    }

    public int dmg_percent;         //玩家底层增加伤害百分比
    public int defense_percent;     //玩家底层增加防御百分比 
    public int hp_percent;          //玩家底层增加hp百分比
    public int[] token_num_per_player = new int[3];    //玩家双方分发令牌数
    public int wipeout_cost_bindcash;       //秒杀所有玩家花掉的点券数
    public int award_num;                   //奖励个数
    public BLOOD_ARENA_SECTION_CONFIG.award_infos[] awards = new BLOOD_ARENA_SECTION_CONFIG.award_infos[4];
    public int buff_cumulative_num;         //可叠加boss buff个数
    public int buff_non_cumulative_num;     //不可叠加boss buff个数
    public BLOOD_ARENA_SECTION_CONFIG.Buff_Cumulative[] cumulative_buffs = new BLOOD_ARENA_SECTION_CONFIG.Buff_Cumulative[10];     //可叠加buff
    public BLOOD_ARENA_SECTION_CONFIG.Buff_Cumulative[] noncumulative_buffs = new BLOOD_ARENA_SECTION_CONFIG.Buff_Cumulative[10];        //不可叠加buff

    public override void load_data(BinaryReader br)
    {
        // token_num_per_player is declared after the three percent fields but comes first in the
        // stream; moving this loop would shift every later value.
        for (int i = 0; i < token_num_per_player.Length; ++i)
        {
            token_num_per_player[i] = br.ReadInt32();
        }

        dmg_percent = br.ReadInt32();
        defense_percent = br.ReadInt32();
        hp_percent = br.ReadInt32();        
        wipeout_cost_bindcash = br.ReadInt32();
        // award_num is stored as read; the loop below reads all four award slots regardless of its
        // value.
        award_num = br.ReadInt32();

        for (int i = 0; i < awards.Length; ++i)
        {
            awards[i].award_type = br.ReadInt32();
            awards[i].award_item_tid = br.ReadInt32();
            awards[i].award_item_num = br.ReadInt32();
        }
        
        // Same pattern for the two buff counts: both tables are always read in full, ten triples
        // each.
        buff_cumulative_num = br.ReadInt32();
        buff_non_cumulative_num = br.ReadInt32();

        for (int i = 0; i < cumulative_buffs.Length; ++i)
        {
            cumulative_buffs[i].id = br.ReadInt32();
            cumulative_buffs[i].weight = br.ReadInt32();
            cumulative_buffs[i].price = br.ReadInt32();
        }

        for (int i = 0; i < noncumulative_buffs.Length; ++i)
        {
            noncumulative_buffs[i].id = br.ReadInt32();
            noncumulative_buffs[i].weight = br.ReadInt32();
            noncumulative_buffs[i].price = br.ReadInt32();
        }

    }
}
