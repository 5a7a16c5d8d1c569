using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Small UI settings (LoaclConfig/UIMiscConf.xml): the league bosses' names, icons and award
/// texts, in the order of LEAGUE_ACTIVITY_CONFIG.arr_league_boss.
/// </summary>
public class UEUIMiscConf : UEXmlConfigBase
{
	public class LeagueBossConf
	{
		public string bossName;
		public string bossIconPath;
		public string awardDesc;
	}

	public List<LeagueBossConf> LstLeagueBossConf = new List<LeagueBossConf>();

	protected override void ParseData(XmlDocument document)
	{
		LstLeagueBossConf.Clear();
		XmlElement root = document["UIMiscConf"];
		foreach (XmlElement element in root)
		{
			if (element.Name == "LeagueBoss")
			{
				LeagueBossConf boss = new LeagueBossConf();
				boss.bossName = UEXmlTools.GetStr(element, "bossName");
				boss.bossIconPath = UEXmlTools.GetStr(element, "bossIconPath");
				boss.awardDesc = UEXmlTools.GetStr(element, "awardDesc");
				LstLeagueBossConf.Add(boss);
			}
		}
	}
}
