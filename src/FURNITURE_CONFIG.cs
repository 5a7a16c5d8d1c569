/*
 * Reads one furniture definition from a binary stream in a fixed field sequence, ending with three
 * HH_INTERACT blocks that each parse themselves from the same reader. load_data does not use the
 * enums: buy_type and furniture_interact_event are read as plain ints, and their range is never
 * checked against the enum members.
 */
using System.IO;
public class FURNITURE_CONFIG : DATA_CONFIG 
{
	/// <summary>
	/// Reads eight 32-bit ints per interaction in declaration order, 32 bytes per block.
	/// </summary>
	public class HH_INTERACT
	{
		public int 									beginning_operation;	    //开始操作波段ID
		public int 					    			ending_operation;	    	//交互结束操作波段ID
		public int 				    				circular_operation;	        //交互中操作波段ID
		public int 					    			circular_sound;	    	    //交互中音效
		public int 									personal_beginning_operation;	//交互开始自身操作波段id
		public int 								    personal_ending_operation;	//交互结束自身操作波段id
		public int 				    				personal_circular_operation;//交互中自身操作波段id
		public int 					    			end_face_to;	    	//是否结束后可交互面朝方向
			
		public void load_data(BinaryReader br)
		{
            beginning_operation = br.ReadInt32();
            ending_operation = br.ReadInt32();
            circular_operation = br.ReadInt32();
            circular_sound = br.ReadInt32();
            personal_beginning_operation = br.ReadInt32();
            personal_ending_operation = br.ReadInt32();
            personal_circular_operation = br.ReadInt32();
            end_face_to = br.ReadInt32();
        }
	}

	/// <summary>
	/// By implicit numbering, NONE is 0 and ADD_VITAL is 1.
	/// </summary>
	public enum InteractEvent
	{
        NONE =0,//无
        ADD_VITAL,//增加体力
	}

	/// <summary>
	/// By implicit numbering, ONLY_HOME_COIN is 0, ONLY_CASH 1, HOME_COIN_FIRST 2 and COMPOSE 3.
	/// Inserting a member before COMPOSE would shift the values of the members after it.
	/// </summary>
	public enum BuyType
	{
		ONLY_HOME_COIN=0,		// 只能家园币购买
		ONLY_CASH			,	// 只能钻石购买
		HOME_COIN_FIRST		,	// 家园币优先，不足扣元宝进行购买
		COMPOSE,                //组合道具购买
	}

    public int 					            		furniture_type;				//家具类型
    /// <summary>
    /// Read with ReadInt64, so it is the only 8-byte field in this record.
    /// </summary>
    public long 						 			put_mask;					//家具地皮类型（对应type）
    public float 						    		height;						//家具高度
    public int 						    			put_type;					//摆放方式0最小距离墙体距离1正中心
    public int 									    covered_access;				//是否能被碰触0行走可通过1行走不通过
    public int 									    livable_value;				//宜居度
    public int 									    home_type;					//家园类型
    public int 									    buy_type;					//购买方式
    public int 									    price;				    	//购买价格
    public int[]								    mixture = new int[3];	    	//组合模式中组合需求的id
    public int[]								    mixture_number = new int[3];	//组合模式中组合需求的数量
    public int 									    mixture_price;				//组合模式购买花费
    public int 								    	need_livable;				//购买需求宜居度
    public uint 								    icon_id;				    //图标ID
    public uint 								    model_path;				    //模型资源ID
    public uint                                 convex_hull_id;             //碰撞体模型资源ID
    public uint 								    valid_put_sound;			//有效摆放操作音效
    public uint 									invalid_put_sound;		 	//无效摆放操作音效
    public uint 									select_sound;				//选择操作音效
    public int 									    interaction_number;		    //可交互类型数量
    public int 									    beginning_operation;		//开始操作波段ID
    public int 									    ending_operation;			//交互结束操作波段ID
    public HH_INTERACT[]						    interation_infos = new HH_INTERACT[3];   //交互信息
    public int                                     furniture_interact_event;   //交互后带来的效果
    public int                                     furniture_interact_event_cost;//交互消耗值
    
	public override void load_data(BinaryReader br)
	{
        furniture_type = br.ReadInt32();
        put_mask = br.ReadInt64();
        height = br.ReadSingle();
        put_type = br.ReadInt32();
        covered_access = br.ReadInt32();
        livable_value = br.ReadInt32();
        home_type = br.ReadInt32();
        buy_type = br.ReadInt32();
        price = br.ReadInt32();
        // All three mixture ids are read before any of the counts. So mixture[i] and
        // mixture_number[i] sit 12 bytes apart on the stream instead of being interleaved.
        for (int i = 0; i < mixture.Length; ++i)
        {
            mixture[i] = br.ReadInt32();
        }
        for (int i = 0; i < mixture_number.Length; ++i)
        {
            mixture_number[i] = br.ReadInt32();
        }
        mixture_price = br.ReadInt32();
        need_livable = br.ReadInt32();
        icon_id = br.ReadUInt32();
        model_path = br.ReadUInt32();
        convex_hull_id = br.ReadUInt32();
        valid_put_sound = br.ReadUInt32();
        invalid_put_sound = br.ReadUInt32();
        select_sound = br.ReadUInt32();
        interaction_number = br.ReadInt32();
        beginning_operation = br.ReadInt32();
        ending_operation = br.ReadInt32();
        // Exactly three interaction blocks (96 bytes) are read, whatever interaction_number holds,
        // and each slot gets a new HH_INTERACT.
        for (int i = 0; i < interation_infos.Length; ++i)
        {
            interation_infos[i] = new HH_INTERACT();
            interation_infos[i].load_data(br);
        }
        // The interaction event type and its cost are the last 8 bytes of the record.
        furniture_interact_event = br.ReadInt32();  
        furniture_interact_event_cost = br.ReadInt32();
	}
}
