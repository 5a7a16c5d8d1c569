/*
 * Reads one maid record: six ints, then the outward array, whose single Outward entry reads tid,
 * tbuy_type and price followed by four arrays of two MaidAction each. Each MaidAction is three
 * ints, so an Outward takes 108 bytes and the full record 132. Each slot gets a new object before
 * it parses itself, so the order of the four action loops decides which array receives which
 * bytes.
 */
using System.IO;
public class MAID_CONFIG : DATA_CONFIG 
{
	/// <summary>
	/// By implicit numbering, ONLY_HOME_COIN is 0, ONLY_CASH 1 and HOME_COIN_FIRST 2. The loader
	/// stores buy types as ints and never refers to this enum.
	/// </summary>
	public enum BuyType
	{
		ONLY_HOME_COIN=0,		// 只能家园币购买
		ONLY_CASH			,	// 只能钻石购买
		HOME_COIN_FIRST		,	// 家园币优先，不足扣钻石进行购买
	}

	public class MaidAction
	{
        public int					tid;		// 娃娃机模型类型
		public int buy_type;		// 购买方式
		public int price;			// 花费

		public void load_data(BinaryReader br)
		{
            tid = br.ReadInt32();
            buy_type = br.ReadInt32();
            price = br.ReadInt32();
        }
	}

	public class Outward
	{
		public int					tid;		// 模型类型

		public int tbuy_type;		// 购买方式
		public int price;			// 花费

		public MaidAction[] welcome_host = new MaidAction[2];		// 欢迎动作
		public MaidAction[]	rest_host = new MaidAction[2];			// 休息动作
		public MaidAction[] welcome_hostess = new MaidAction[2];		// 欢迎动作
		public MaidAction[]	rest_hostess = new MaidAction[2];			// 休息动作

		public void load_data(BinaryReader br)
		{
            tid = br.ReadInt32();
            tbuy_type = br.ReadInt32();
            price = br.ReadInt32();
            for (int i = 0; i < welcome_host.Length; ++i)
            {
                welcome_host[i] = new MaidAction();
                welcome_host[i].load_data(br);
            }
            for (int i = 0; i < rest_host.Length; ++i)
            {
                rest_host[i] = new MaidAction();
                rest_host[i].load_data(br);
            }
            for (int i = 0; i < welcome_hostess.Length; ++i)
            {
                welcome_hostess[i] = new MaidAction();
                welcome_hostess[i].load_data(br);
            }
            for (int i = 0; i < rest_hostess.Length; ++i)
            {
                rest_hostess[i] = new MaidAction();
                rest_hostess[i].load_data(br);
            }
        }
	}
	public int  				home_indoor_type;			// 家园类型(家具类型)
	public int 	    			maid_buy_type;				//自动化元购买类型 (自动化元固定花费 0钻购买 1家园币购买 2 钻购买优先)
		
	public int 									price;						//购买花费
	public int 			    					need_livable;				//购买需求宜居度
	public int 									path_id;					//资源id
	public int 		    			gender;						//客户端不需要
	/// <summary>
	/// The length is 1, so exactly one Outward is read; each entry added would add 108 bytes to the
	/// record.
	/// </summary>
	public Outward[] 							outward = new Outward[1];

	public override void load_data(BinaryReader br)
	{
        home_indoor_type = br.ReadInt32();
        maid_buy_type = br.ReadInt32();
        price = br.ReadInt32();
        need_livable = br.ReadInt32();
        path_id = br.ReadInt32();
        gender = br.ReadInt32();
        for (int i = 0; i < outward.Length; ++i)
        {
            outward[i] = new Outward();
            outward[i].load_data(br);
        }
	}
}
