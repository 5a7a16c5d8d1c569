/*
 * Reads one indoor home record as 19 four-byte values, 76 bytes, in declaration order with no
 * nested types.
 */
using System.IO;
public class INDOOR_CONFIG : DATA_CONFIG
{
	public int									home_type;				//家园类型
	public int									home_instance_id;		//家园静态地图
	public int 									landmark_mask;			//对应HH_LM_POINT类型掩码如5，表示2、0、-1地标满足
	public int									livable_point;			//宜居度
	public int									weekly_maintain_money;		//每周维护费用
	public int                                  investment_upperlimit;//投资上限
	public int									price;					//购买花费
	/// <summary>
	/// priceCompensate and the three refresh values are floats read with ReadSingle; all other
	/// fields are 32-bit ints.
	/// </summary>
	public float								priceCompensate;//对铜币补偿参数
	public int 		    						default_wall_tid;
	public int		    						default_ceiling_tid;
	public int		    						default_floot_tid;
	public int		    						default_window_tid;
	public int		    						default_door_tid;
	public int		    						default_light_tid;
	public int		    						default_fireplace_tid;
	/// <summary>
	/// The refresh point stores only x and z plus a radius; no height value is read.
	/// </summary>
	public float								refresh_point_x;         //刷新点坐标x
	public float								refresh_point_z;         //刷新点坐标z
	public float								refresh_radius;          //玩家出生点偏移范围的半径
	public int									indoor_area;            //室内一列地块个数

	public override void load_data(BinaryReader br)
	{
        home_type = br.ReadInt32();//check
        home_instance_id = br.ReadInt32();//check
        landmark_mask = br.ReadInt32();//check
        livable_point = br.ReadInt32();//check
        weekly_maintain_money = br.ReadInt32();//check
        investment_upperlimit = br.ReadInt32();//check
        price = br.ReadInt32();//check
        priceCompensate = br.ReadSingle();//check
        // Seven default tids follow in a fixed order: wall, ceiling, floot, window, door, light,
        // fireplace.
        default_wall_tid = br.ReadInt32();
        default_ceiling_tid = br.ReadInt32();
        default_floot_tid = br.ReadInt32();
        default_window_tid = br.ReadInt32();
        default_door_tid = br.ReadInt32();
        default_light_tid = br.ReadInt32();
        default_fireplace_tid = br.ReadInt32();
        refresh_point_x = br.ReadSingle();//check
        refresh_point_z = br.ReadSingle();//check
        refresh_radius = br.ReadSingle();//check
        indoor_area = br.ReadInt32();//check
	}
}
