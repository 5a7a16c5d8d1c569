/*
 * Reads the client's special settings from an XML document into public fields, which other code
 * reads after parsing. ParseData takes every scalar and id list as an attribute of the
 * ClientSpecialConf root element through the UEXmlTools getters, in one pass. The two name-colour
 * tables are then built by ReadColors from the children of ObjName and LeagueName. Parsing keeps
 * no state besides these fields, so a second parse overwrites every value, including with whatever
 * the getters return for an absent attribute.
 */
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Client-side special settings (LoaclConfig/ClientSpecialConf.xml): one attribute a setting on
/// the ClientSpecialConf root, id lists as "1,2,3", and the name colours as Color attributes of
/// the children of ObjName (OBJ_NAME_CLR_*) and LeagueName (LEAGUE_NAME_CLR_*).
/// </summary>
public class UEClientSpecialConf : UEXmlConfigBase
{
	public int PlayerMaxLevel;
	public int LeagueMaxLevel;
	public int FightPowerDecShowLvLimit;
	public int OpenArenaOffLinelevel;
	public int MaxMailContent;
	public int NoneFriendMaxMailContent;
	public int CamRotateDegree;
	public float LockCamSpeed;
	public float LockCamDrgee;
	public float LockLimitCircular;
	public float LockTransMax;
	public float GiftHeight;					// gift height above the floor cell
	public int[] homeLandInstanceIds;
	public int[] houseInstanceIds;
	public int[] indoorTypeTids;
	public int LeagueActivityID;
	public int LimitTimeActivityID;
	public bool IsDefaultAlwaysPopWelPack;
	public int NeedMinimumLevelPopWelPack;
	public int Welfare6YuanConfID;
	public string Welfare6YuanConfChargeID;
	public string LuaTableKeyMark;				// marks a lua table key in a server message
	public string LuaTableParamMark;			// separates its parameters
	public int CampSceneId;
	public string CampAColor;
	public string CampBColor;
	public string NoCampColor;
	public string TowerCampAIcon;
	public string TowerCampBIcon;
	public string TowerCampADestoryIcon;
	public string TowerCampBDestoryIcon;
	public string StrongPointCampAIcon;
	public string StrongPointCampBIcon;
	public string StrongPointNeutralIcon;
	public string WorkShopCampAIcon;
	public string WorkShopCampBIcon;
	public string WorkShopNeutralIcon;
	public string BossCampAIcon;
	public string BossCampBIcon;
	/// <summary>
	/// Indexed in child order: ObjNameClrs[0] is the Color of the first child of ObjName, [1] of
	/// the second, and so on.
	/// </summary>
	public string[] ObjNameClrs;
	public string[] LeagueNameClrs;

	/// <summary>
	/// Assumes the document has a ClientSpecialConf root, since every getter below reads from that
	/// element.
	/// </summary>
	protected override void ParseData(XmlDocument document)
	{
		XmlElement root = document["ClientSpecialConf"];
		PlayerMaxLevel = UEXmlTools.GetInt(root, "PlayerMaxLevel");
		LeagueMaxLevel = UEXmlTools.GetInt(root, "LeagueMaxLevel");
		FightPowerDecShowLvLimit = UEXmlTools.GetInt(root, "FightPowerDecShowLvLimit");
		OpenArenaOffLinelevel = UEXmlTools.GetInt(root, "OpenArenaOffLinelevel");
		MaxMailContent = UEXmlTools.GetInt(root, "MaxMailContent");
		// This and the other calls that pass false as a third argument differ from the rest only
		// in that argument, which UEXmlTools interprets.
		NoneFriendMaxMailContent = UEXmlTools.GetInt(root, "NoneFriendMaxMailContent", false);
		CamRotateDegree = UEXmlTools.GetInt(root, "CamRotateDegree");
		LockCamSpeed = UEXmlTools.GetFloat(root, "LockCamSpeed");
		LockCamDrgee = UEXmlTools.GetFloat(root, "LockCamDrgee");
		LockLimitCircular = UEXmlTools.GetFloat(root, "LockLimitCircular");
		LockTransMax = UEXmlTools.GetFloat(root, "LockTransMax");
		GiftHeight = UEXmlTools.GetFloat(root, "GiftHeight");
		// Each list attribute is written as "1,2,3", so for that example this yields { 1, 2, 3 }.
		homeLandInstanceIds = UEXmlTools.GetIntArray(root, "homeLandInstanceIds");
		houseInstanceIds = UEXmlTools.GetIntArray(root, "houseInstanceIds");
		indoorTypeTids = UEXmlTools.GetIntArray(root, "indoorTypeTids");
		LeagueActivityID = UEXmlTools.GetInt(root, "LeagueActivityID");
		LimitTimeActivityID = UEXmlTools.GetInt(root, "LimitTimeActivityID");
		IsDefaultAlwaysPopWelPack = UEXmlTools.GetBool(root, "IsDefaultAlwaysPopWelPack", false);
		NeedMinimumLevelPopWelPack = UEXmlTools.GetInt(root, "NeedMinimumLevelPopWelPack");
		Welfare6YuanConfID = UEXmlTools.GetInt(root, "Welfare6YuanConfID", false);
		Welfare6YuanConfChargeID = UEXmlTools.GetStr(root, "Welfare6YuanConfChargeID", false);
		LuaTableKeyMark = UEXmlTools.GetStr(root, "LuaTableKeyMark");
		LuaTableParamMark = UEXmlTools.GetStr(root, "LuaTableParamMark");
		CampSceneId = UEXmlTools.GetInt(root, "CampSceneId");
		CampAColor = UEXmlTools.GetStr(root, "CampAColor");
		CampBColor = UEXmlTools.GetStr(root, "CampBColor");
		NoCampColor = UEXmlTools.GetStr(root, "NoCampColor");
		TowerCampAIcon = UEXmlTools.GetStr(root, "TowerCampAIcon");
		TowerCampBIcon = UEXmlTools.GetStr(root, "TowerCampBIcon");
		TowerCampADestoryIcon = UEXmlTools.GetStr(root, "TowerCampADestoryIcon");
		TowerCampBDestoryIcon = UEXmlTools.GetStr(root, "TowerCampBDestoryIcon");
		StrongPointCampAIcon = UEXmlTools.GetStr(root, "StrongPointCampAIcon");
		StrongPointCampBIcon = UEXmlTools.GetStr(root, "StrongPointCampBIcon");
		StrongPointNeutralIcon = UEXmlTools.GetStr(root, "StrongPointNeutralIcon");
		WorkShopCampAIcon = UEXmlTools.GetStr(root, "WorkShopCampAIcon");
		WorkShopCampBIcon = UEXmlTools.GetStr(root, "WorkShopCampBIcon");
		WorkShopNeutralIcon = UEXmlTools.GetStr(root, "WorkShopNeutralIcon");
		BossCampAIcon = UEXmlTools.GetStr(root, "BossCampAIcon");
		BossCampBIcon = UEXmlTools.GetStr(root, "BossCampBIcon");
		// ObjName and LeagueName are child elements of the root, not attributes, which is why they
		// go through ReadColors rather than UEXmlTools.
		ObjNameClrs = ReadColors(root["ObjName"]);
		LeagueNameClrs = ReadColors(root["LeagueName"]);
	}

	// One colour per child, in OBJ_NAME_CLR_* / LEAGUE_NAME_CLR_* order.
	static string[] ReadColors(XmlElement parent)
	{
		// Built as a list because the child count is only known while walking the children.
		List<string> colors = new List<string>();
		// A missing ObjName or LeagueName element yields an empty array rather than null, so
		// callers can always read Length.
		if (parent != null)
		{
			// Children are visited in document order, which fixes the index each colour lands at;
			// three children give an array of three.
			foreach (XmlElement child in parent)
			{
				colors.Add(UEXmlTools.GetStr(child, "Color"));
			}
		}
		// An empty parent still returns a zero-length array.
		return colors.ToArray();
	}
}
