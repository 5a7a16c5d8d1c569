using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The weapon glow of each profession and enhance effect level (LoaclConfig/WeaponEnhance.xml):
/// one Setting element each, naming its textures under Texture&amp;TexForWeapon.
/// </summary>
public class UEWeaponEnhanceConf : UEXmlConfigBase
{
	public class WeaponEnhanceSetting
	{
		public int prof;
		public int level;
		public string effectTex;
		public string distortTex;
	}

	private List<WeaponEnhanceSetting> mSettings = new List<WeaponEnhanceSetting>();

	/// <summary>
	/// The setting of that profession and level, or null.
	/// </summary>
	public WeaponEnhanceSetting GetSettingByProfAndLv(int prof, int lv)
	{
		for (int i = 0; i < mSettings.Count; i++)
		{
			if (mSettings[i].prof == prof && mSettings[i].level == lv)
			{
				return mSettings[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Every level's setting of that profession in file order, or null when it has none.
	/// </summary>
	public List<WeaponEnhanceSetting> GetProfEnhanceSettings(int prof)
	{
		List<WeaponEnhanceSetting> settings = new List<WeaponEnhanceSetting>();
		for (int i = 0; i < mSettings.Count; i++)
		{
			if (mSettings[i].prof == prof)
			{
				settings.Add(mSettings[i]);
			}
		}
		return settings.Count > 0 ? settings : null;
	}

	protected override void ParseData(XmlDocument document)
	{
		mSettings.Clear();
		XmlElement root = document["WeaponEnhance"];
		foreach (XmlElement element in root)
		{
			WeaponEnhanceSetting setting = new WeaponEnhanceSetting();
			setting.prof = UEXmlTools.GetInt(element, "prof");
			setting.level = UEXmlTools.GetInt(element, "level");
			setting.effectTex = UEXmlTools.GetStr(element, "effectTex");
			setting.distortTex = UEXmlTools.GetStr(element, "distortTex");
			mSettings.Add(setting);
		}
	}
}
