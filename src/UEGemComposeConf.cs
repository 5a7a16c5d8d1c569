using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The gems that can be composed, by gem type (LoaclConfig/GemCompose.xml): Type id name, with
/// one Gem id matrrialGemId child per gem.
/// </summary>
public class UEGemComposeConf : UEXmlConfigBase
{
	public class GemComposeInfo
	{
		public uint id;					// the gem made
		public uint matrrialGemId;		// the gem it is made from
	}

	public class GemTypeInfo
	{
		public int type;
		public string name;
		public List<GemComposeInfo> Gems = new List<GemComposeInfo>();
	}

	public List<GemTypeInfo> typeList = new List<GemTypeInfo>();

	protected override void ParseData(XmlDocument document)
	{
		typeList.Clear();
		XmlElement root = document["GemCompose"];
		foreach (XmlElement typeElement in root)
		{
			GemTypeInfo typeInfo = new GemTypeInfo();
			typeInfo.type = UEXmlTools.GetInt(typeElement, "id");
			typeInfo.name = UEXmlTools.GetStr(typeElement, "name");
			foreach (XmlElement gemElement in typeElement)
			{
				GemComposeInfo gem = new GemComposeInfo();
				gem.id = UEXmlTools.GetUInt(gemElement, "id");
				gem.matrrialGemId = UEXmlTools.GetUInt(gemElement, "matrrialGemId");
				typeInfo.Gems.Add(gem);
			}
			typeList.Add(typeInfo);
		}
	}
}
