using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The charge (top-up) products (LoaclConfig/ChargeConf.xml): one Item element a product, with
/// the texts handed to the store and the welfare activity it belongs to.
/// </summary>
public class UEChargeConf : UEXmlConfigBase
{
	public class ItemConf
	{
		public string itemID;		// the store's product id
		public string itemName;
		public string itemDes;
		public string itemPrice;
		public string cashAdd;		// cash the product gives
		public string priceRate;
		public int activityID;		// welfare activity of the product
	}

	public List<ItemConf> data = new List<ItemConf>();

	/// <summary>
	/// The product with that store id, or null.
	/// </summary>
	public ItemConf GetChargeItemData(string itemID)
	{
		for (int i = 0; i < data.Count; i++)
		{
			if (data[i].itemID == itemID)
			{
				return data[i];
			}
		}
		return null;
	}

	protected override void ParseData(XmlDocument document)
	{
		data.Clear();
		XmlElement root = document["ChargeConf"];
		foreach (XmlElement element in root)
		{
			ItemConf item = new ItemConf();
			item.itemID = UEXmlTools.GetStr(element, "itemID");
			item.itemName = UEXmlTools.GetStr(element, "itemName");
			item.itemDes = UEXmlTools.GetStr(element, "itemDes", false);
			item.itemPrice = UEXmlTools.GetStr(element, "itemPrice");
			item.cashAdd = UEXmlTools.GetStr(element, "cashAdd");
			item.priceRate = UEXmlTools.GetStr(element, "priceRate", false);
			item.activityID = UEXmlTools.GetInt(element, "activityID");
			data.Add(item);
		}
	}
}
