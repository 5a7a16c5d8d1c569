/*
 * Reads three gift drop rates, then three GiftBag blocks in low, middle, high order, then
 * indoor_mine_tid. Each GiftBag reads five guest gifts followed by five host gifts, and each Gift
 * reads tid then count. That makes a bag 80 bytes and the whole record 256.
 */
using System.IO;
public class HOME_VISIT_CONFIG : DATA_CONFIG 
{
	public class GiftBag
	{
		public class Gift
		{
            public uint               tid;//道具tid
            public uint               count;//数量

			public void load_data(BinaryReader br)
			{
                tid = br.ReadUInt32();
                count = br.ReadUInt32();
            }
		}

		/// <summary>
		/// Both arrays are read in full, guest gifts first, and each slot gets a new Gift object.
		/// </summary>
		public Gift[] guest_gifts = new Gift[5];
		public Gift[] host_gifts = new Gift[5];

		public void load_data(BinaryReader br)
		{
            for (int i = 0; i < guest_gifts.Length; ++i)
            {
                guest_gifts[i] = new Gift();
                guest_gifts[i].load_data(br);
            }
            for (int i = 0; i < host_gifts.Length; ++i)
            {
                host_gifts[i] = new Gift();
                host_gifts[i].load_data(br);
            }
        }
	}
	/// <summary>
	/// By implicit numbering Count is 3, the number of members before it; it counts the bag types
	/// and is not a bag type itself.
	/// </summary>
	public enum GIFT_BAG_TYPE     
	{
	    Low = 0,
	    Middle,
	    High,
	    Count,		//礼包类型的数量
	};

	public float            low_giftbag_rate;                //低档回赠礼包掉落概率
	public float            middle_giftbag_rate;            //中档回赠礼包掉落概率
	public float            high_giftbag_rate;               //高档回赠礼包掉落概率
	public GiftBag          low_giftbag = new GiftBag();              //低档回赠礼包
	public GiftBag          middle_giftbag = new GiftBag();              //中档回赠礼包
	public GiftBag          high_giftbag = new GiftBag();              //高档回赠礼包
	public uint           indoor_mine_tid;      // mine id

	public override void load_data(BinaryReader br)
	{
        low_giftbag_rate = br.ReadSingle();
        middle_giftbag_rate = br.ReadSingle();
        high_giftbag_rate = br.ReadSingle();
        low_giftbag.load_data(br);
        middle_giftbag.load_data(br);
        high_giftbag.load_data(br);
        indoor_mine_tid = br.ReadUInt32();
	}
}
