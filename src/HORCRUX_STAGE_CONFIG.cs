/*
 * Reads one horcrux stage: upgrade costs, then one HORCRUX_ATTR_ITEM per HORCRUX_ATTR value, then
 * the breakthrough settings. The attribute array has length ATTR_NUM, which is 8 by implicit
 * numbering, so eight blocks of seven ints (224 bytes) are read. Adding an enum member before
 * ATTR_NUM would grow the array and change how many bytes the loader reads.
 */
using System.IO;
public class HORCRUX_STAGE_CONFIG : DATA_CONFIG 
{
	public enum HORCRUX_ATTR
    {
	    DMG_ATTR = 0,
	    DEF_ATTR,
	    HP_ATTR,
	    HIT_ATTR,
	    DODGE_ATTR,
	    CRIT_ATTR,
	    ANTICRIT_ATTR,
	    PIERCE_ATTR,
	    ATTR_NUM,
    };
	public class HORCRUX_ATTR_ITEM
	{
		/// <summary>
		/// Not read from the stream. The outer loader sets it from the array index after load_data,
		/// so it equals the HORCRUX_ATTR value of its slot.
		/// </summary>
		public int attrType;
		public bool is_open;
		public int attr_base;
		public int fight_power_base;
		public int attr_each_up;
		public int power_each_up;
		public int upper_limit;
		public int attr_max;

		public void load_data(BinaryReader br)
		{
            // Any positive int means open; zero and negative values give false.
            is_open = br.ReadInt32() > 0;
            attr_base = br.ReadInt32();
            fight_power_base = br.ReadInt32();
            attr_each_up = br.ReadInt32();
            power_each_up = br.ReadInt32();
            upper_limit = br.ReadInt32();
            attr_max = br.ReadInt32();
        }
	};
    public int							up_need_glod;				//升级所需金币
    public uint 					    up_need_item_id;            //升级所需物品ID
    public int 						    up_need_item_num;			//升级所需物品数量
    public HORCRUX_ATTR_ITEM[]			atr_items = new HORCRUX_ATTR_ITEM[(int)HORCRUX_ATTR.ATTR_NUM];			//8个属性
    public bool					        can_break;				//能否突破
    public int							break_next_req_level;				//突破所需等级
    public int							break_next_req_power;				//突破所需战斗力
    public uint					        break_next_need_item_id;				//突破所需物品id
    public int							break_next_need_item_num;				//突破所需物品数量
    public float						break_success_ratio;				//突破成功率
    public uint					       break_next_need_money;				//突破所需金钱
    public int							break_bless_top;				//突破祝福值上限
    public int							break_failed_get_bless_downlimit;				//突破失败获得的祝福值下限
    public int							break_failed_get_bless_uplimit;				//突破失败获得的祝福值上限

	public override void load_data(BinaryReader br)
	{
        up_need_glod = br.ReadInt32();
        up_need_item_id = br.ReadUInt32();
        up_need_item_num = br.ReadInt32();
        for (int i = 0; i < atr_items.Length; ++i)
        {
            atr_items[i] = new HORCRUX_ATTR_ITEM();
            atr_items[i].load_data(br);
            atr_items[i].attrType = i;
        }
        
        // Unlike is_open, this value is read as unsigned and any nonzero value counts as true.
        can_break = br.ReadUInt32() != 0;
        break_next_req_level = br.ReadInt32();
        break_next_req_power = br.ReadInt32();
        break_next_need_item_id = br.ReadUInt32();
        break_next_need_item_num = br.ReadInt32();
        break_success_ratio = br.ReadSingle();
        break_next_need_money = br.ReadUInt32();
        break_bless_top = br.ReadInt32();
        break_failed_get_bless_downlimit = br.ReadInt32();
        break_failed_get_bless_uplimit = br.ReadInt32();
    }

};
