using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The buffs that light the element power button (LoaclConfig/BuffLevelShow.xml): one Buff id
/// element each.
/// </summary>
public class UEBuffLevelShowConfig : UEXmlConfigBase
{
	private Dictionary<int, BuffLevelShowInfo> mBuffs = new Dictionary<int, BuffLevelShowInfo>();

	/// <summary>
	/// The show info of that buff, or null when the buff shows nothing.
	/// </summary>
	public BuffLevelShowInfo GetBuffBtnShowInfo(int buffID)
	{
		BuffLevelShowInfo info;
		mBuffs.TryGetValue(buffID, out info);
		return info;
	}

	protected override void ParseData(XmlDocument document)
	{
		mBuffs.Clear();
		XmlElement root = document["BuffLevelShow"];
		foreach (XmlElement element in root)
		{
			mBuffs[UEXmlTools.GetInt(element, "id")] = new BuffLevelShowInfo();
		}
	}
}
