/*
 * Reads wing upgrade data: the money per upgrade, five upgrade item requirements of three ints,
 * ten attribute entries of seven ints, then activation costs and the blessing limits. Both arrays
 * are allocated inside load_data, so they stay null until the first load. In total 93 four-byte
 * values are consumed, one of them a float.
 */
using System.IO;

public class WING_UPGRADE_CONFIG : DATA_CONFIG
{
    /// <summary>
    /// Members count up from zero, so ATTR_NUM is 10, the same count as the attr_item array
    /// allocated below.
    /// </summary>
    public enum ATTR
    {
        DMG_ATTR,			//伤害成长
        DEF_ATTR,			//防御成长
        HP_ATTR,			//血量成长
        HIT_ATTR,			//命中
        DODGE_ATTR,			//闪避
        CRIT_ATTR,			//暴击
        ANTICRIT_ATTR,		//免爆击成长
        PIERCE_ATTR,		//破防成长
        MASTER,				//精通
        RESIST,				//阻挡
        ATTR_NUM,			//属性总数

    };

    /// <summary>
    /// A class, so each of the five slots is created before its three ints are read.
    /// </summary>
    public class UpgradeItem
    {
        public int up_req_item_tid;//升级道具tid
        public int up_req_item_num;//升级道具数量
        public int up_req_item_ratio;//成功率加成
    }

    public class WingAttrData 
    {
         public int is_open_attr;     //属性是否开启 0 关闭 1开启
         public int attr_base;        //属性基础值
         public int fight_power_base; //战力基础值
         public int incr_attr_each_up; //每次升级属性增长值
         public int incr_power_each_up;//每次升级战力增长值
         public int times;              //升级次数
         public int attr_max_num;       //属性最大值
    }

    public uint up_need_money;        // 每次升级需求金钱
    public WING_UPGRADE_CONFIG.UpgradeItem[] up_req_item;                    // 每次升级需求道具
    public WING_UPGRADE_CONFIG.WingAttrData[] attr_item = null;
    
    public uint active_need_item_id;	// 激活需求道具id
    public int active_need_item_num;	// 激活需求道具数量
    public uint active_need_money;	// 激活需求金钱
    public float active_need_item_ratio;	// 激活需求道具成功率提升 10000为100%
    public int bless_limit; //祝福值上限
    public int incr_bless_down_limit; //祝福值升级失败增加下限
    public int incr_bless_up_limit;    //祝福值升级失败增加上限
    public override void load_data( BinaryReader br )
	{
        up_need_money = br.ReadUInt32();

        up_req_item = new WING_UPGRADE_CONFIG.UpgradeItem[5];

        for (int i = 0; i < up_req_item.Length;i++ )
        {
            up_req_item[i] = new WING_UPGRADE_CONFIG.UpgradeItem();
            up_req_item[i].up_req_item_tid = br.ReadInt32();
            up_req_item[i].up_req_item_num = br.ReadInt32();
            up_req_item[i].up_req_item_ratio = br.ReadInt32();
        }

        // Ten entries of seven ints each, 70 ints, read in field order starting with is_open_attr.
        attr_item = new WING_UPGRADE_CONFIG.WingAttrData[10];

        for (int i = 0; i < attr_item.Length; i++)
        {
            attr_item[i] = new WING_UPGRADE_CONFIG.WingAttrData();
            attr_item[i].is_open_attr = br.ReadInt32();
            
            attr_item[i].attr_base = br.ReadInt32();
            attr_item[i].fight_power_base = br.ReadInt32();
            attr_item[i].incr_attr_each_up = br.ReadInt32();
            attr_item[i].incr_power_each_up = br.ReadInt32();
            attr_item[i].times = br.ReadInt32();
            attr_item[i].attr_max_num = br.ReadInt32();
           
        }

        active_need_item_id = br.ReadUInt32();
		active_need_item_num = br.ReadInt32();
		active_need_money = br.ReadUInt32();
		// Read as a 4-byte float with ReadSingle, so the stream must store a float here, not an
		// int.
		active_need_item_ratio = br.ReadSingle();

        // The three blessing values are the last reads of the record.
        bless_limit = br.ReadInt32();
        incr_bless_down_limit = br.ReadInt32();
        incr_bless_up_limit = br.ReadInt32();
    }

}
