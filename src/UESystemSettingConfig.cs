/*
 * Reads the system settings XML into a table of presets keyed by level, one set of low-level
 * limits, and two static lists shared by all presets. ParseData clears the presets but not the
 * low-level limits, which keep their defaults or last read values when no LowLevel element is
 * present. The texture and effect lists are built locally and assigned to the DetailSetting
 * statics only after the whole file is read, replacing the previous lists.
 */
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Graphics and performance presets (LoaclConfig/SystemSetting.xml): one Detail element a
/// setting level, the low-level-device limits, and the textures and effects that load whatever
/// the level.
/// </summary>
public class UESystemSettingConfig : UEXmlConfigBase
{
	public class LowLevelSetting
	{
		public int playerEffectCheckPeriod = 5000;	// ms between other players' skill effects
		public int maxShowEffectPlayerNum = 10;
	}

	public LowLevelSetting mLowLevelSetting = new LowLevelSetting();
	private Dictionary<int, DetailSetting> mDetailSettings = new Dictionary<int, DetailSetting>();

	/// <summary>
	/// The preset of that level, or null.
	/// </summary>
	public DetailSetting GetDetailSetting(int level)
	{
		DetailSetting setting;
		mDetailSettings.TryGetValue(level, out setting);
		return setting;
	}

	protected override void ParseData(XmlDocument document)
	{
		mDetailSettings.Clear();
		List<string> constTextures = new List<string>();
		List<string> effects = new List<string>();
		XmlElement root = document["SystemSetting"];
		foreach (XmlElement element in root)
		{
			if (element.Name == "LowLevel")
			{
				// Both attributes are required: a missing one logs an error and sets the limit to
				// 0, not to the field default.
				mLowLevelSetting.playerEffectCheckPeriod = UEXmlTools.GetInt(element, "playerEffectCheckPeriod");
				mLowLevelSetting.maxShowEffectPlayerNum = UEXmlTools.GetInt(element, "maxShowEffectPlayerNum");
			}
			else if (element.Name == "Detail")
			{
				DetailSetting setting = new DetailSetting();
				setting.EffectLevel = UEXmlTools.GetInt(element, "EffectLevel");
				setting.ShadowLevel = UEXmlTools.GetInt(element, "ShadowLevel");
				setting.PlayerMaxShowNum = UEXmlTools.GetInt(element, "PlayerMaxShowNum");
				setting.NPCMaxShowNum = UEXmlTools.GetInt(element, "NPCMaxShowNum");
				setting.MatterViewRadius = UEXmlTools.GetFloat(element, "MatterViewRadius");
				setting.GrassViewRadius = UEXmlTools.GetFloat(element, "GrassViewRadius");
				setting.NameShowRadius = UEXmlTools.GetFloat(element, "NameShowRadius");
				setting.NpcNameMaxNum = UEXmlTools.GetInt(element, "NpcNameMaxNum");
				setting.ChatMsgMaxNums = UEXmlTools.GetIntArray(element, "ChatMsgMaxNums");
				setting.IsLoadUITexture = UEXmlTools.GetBool(element, "IsLoadUITexture");
				setting.IsCacheDemoPlayer = UEXmlTools.GetBool(element, "IsCacheDemoPlayer");
				// These per-entry flags are read through GetBoolArray, so "1,0,1" gives true,
				// false, true. A missing attribute logs an error and leaves the field null.
				setting.IsLoadUIModels = GetBoolArray(element, "IsLoadUIModels");
				setting.IsLoadEffects = GetBoolArray(element, "IsLoadEffects");
				setting.IsMusicOn = UEXmlTools.GetBool(element, "IsMusicOn");
				setting.IsSoundOn = UEXmlTools.GetBool(element, "IsSoundOn");
				setting.HomeLandObjViewRadius = UEXmlTools.GetFloat(element, "HomeLandObjViewRadius");
				// The level attribute is the key. A repeated level overwrites the earlier preset,
				// and a missing level logs an error and files the preset under level 0.
				mDetailSettings[UEXmlTools.GetInt(element, "level")] = setting;
			}
			else if (element.Name == "ConstTexture")
			{
				constTextures.Add(UEXmlTools.GetStr(element, "path"));
			}
			else if (element.Name == "Effect")
			{
				effects.Add(UEXmlTools.GetStr(element, "name"));
			}
		}
		DetailSetting.ConstTextures = constTextures;
		DetailSetting.EffectList = effects;
	}

	// "1,0,1": nonzero is true.
	static bool[] GetBoolArray(XmlElement element, string attr)
	{
		int[] values = UEXmlTools.GetIntArray(element, attr);
		// A missing or empty attribute gives null, not an empty array.
		if (values == null)
		{
			return null;
		}
		bool[] result = new bool[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			result[i] = values[i] != 0;
		}
		return result;
	}
}
