/*
 * Holds one system mail template and reads it from a binary reader, 76 bytes in declaration order:
 * text ids, five attachment items, and currency and experience values.
 */
using System.IO;


public class SYSTEM_MAIL_CONFIG : DATA_CONFIG
{
	public class Item {
		public uint item_id;
		public int item_count;
	}
	
	//邮件发件人
	public uint sender_text_id;
	//邮件标题
	public uint title_text_id;
	//邮件正文
	public uint content;

	//任意角色可领取最多附件方案
	public Item[] items = new Item[5];

	//绑定金币
	public int money;
	//绑定元宝
	public int bind_cash;
	//经验类型附件的固定经验几何
	public int exp;
	//基准经验
	public int base_exp;
	//经验类型附件的等级差经验修正系数表
	public int exp_ratio_cfg_id;

	public uint hint_text_id;
	
	public SYSTEM_MAIL_CONFIG()
	{
	}
	public override void load_data(System.IO.BinaryReader br)
	{
		sender_text_id		=	br.ReadUInt32();
		title_text_id	=	br.ReadUInt32();
		content		=	br.ReadUInt32();
		for (int i = 0; i < items.Length; i++) {
			// Item is a class, so each slot gets a new instance on every load, and existing Item
			// objects held elsewhere are not updated.
			items[i] = new Item();
			items[i].item_id = br.ReadUInt32();
			items[i].item_count = br.ReadInt32();
		}
		money=	br.ReadInt32();
		bind_cash		=	br.ReadInt32();
		exp		=	br.ReadInt32();
		base_exp	=	br.ReadInt32();
		exp_ratio_cfg_id		=	br.ReadInt32();
		hint_text_id=br.ReadUInt32();
	}
}
