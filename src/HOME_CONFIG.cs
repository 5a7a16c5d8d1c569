/*
 * Reads one house record as a flat run of 17 four-byte values, 68 bytes, with no nested types.
 */
using System.IO;
public class HOME_CONFIG : DATA_CONFIG 
{
    public int								house_id;							//房屋id
    public int								house_id_name;						//房屋名称id
    public int								house_id_icon;						//图标
    public int								livable_point;						//房屋的宜居度
    public int								auction_base_price;					//拍卖底价
    /// <summary>
    /// auction_return_rate, withdraw_rate and maintain_money_rate are floats read with ReadSingle.
    /// Every other field here is a 32-bit int except livable_level_config at the end, which is
    /// unsigned.
    /// </summary>
    public float							auction_return_rate;				//拍卖返还比例
    public int								auction_hold_time;					//拍卖持续时间
    public int								auction_level_limit;				//拍卖等级限制
    public float							withdraw_rate;						//主动回收比例
    public float							maintain_money_rate;				//家园维护费
    public int								landmark_type;						//地标
    public int                              villa;                                  // 独栋别墅
    public int                              home_active;                            // 风格装点等级
    public int                              near_tp; 
	public int                              sea_view;
    public int                              yard_area;
    public uint								livable_level_config;                   // 宜居度带来的开销

	public override void load_data(BinaryReader br)
	{
        house_id = br.ReadInt32();//check
        house_id_name = br.ReadInt32();//check
        house_id_icon = br.ReadInt32();//check
        livable_point = br.ReadInt32();//check
        auction_base_price = br.ReadInt32();//check
        auction_return_rate = br.ReadSingle();//check
        auction_hold_time = br.ReadInt32();//check
        auction_level_limit = br.ReadInt32();//check
        withdraw_rate = br.ReadSingle();//check
        // The sequence continues with landmark_type, villa, home_active, near_tp, sea_view,
        // yard_area and livable_level_config. Reordering these lines changes which field receives
        // which four bytes.
        maintain_money_rate = br.ReadSingle();
        landmark_type = br.ReadInt32();
        villa = br.ReadInt32();
        home_active = br.ReadInt32();
        near_tp = br.ReadInt32();
        sea_view=br.ReadInt32();
        yard_area = br.ReadInt32();
        livable_level_config = br.ReadUInt32();
	}
}
