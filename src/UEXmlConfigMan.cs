/*
 * A single instance, created on first use, maps each ConfigType to a config class and its XML
 * resource, loads each config on first request and caches the result. GetConfig stores the result
 * even when loading failed, so the cached null means the file is never tried again. The config
 * text table is read once, on the first GetConfigText call, into a key-to-text dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using BelraVex;

/// <summary>
/// Loads the XML client configs from Resources/LoaclConfig/<file>.xml on first use and keeps them, and
/// the config text table Resources/LoaclConfig/ConfigText.txt (lines "KEY<tab>text").
/// </summary>
public class UEXmlConfigMan
{
	public enum ConfigType
	{
		Instance,
		ItemPrice,
		LoginRole,
		HomeInstanceConf,
		SystemSetting,
		Charge,
		SkillShortcut,
		BuffLevelShow,
		UEUIEventConf,
		GemCompose,
		WeaponEnhance,
		UEClientSpecialConf,
		UIMiscConf,
		LinkOperate,
	}

	const string CONFIG_DIR = "LoaclConfig/";
	const string CONFIG_TEXT_FILE = "LoaclConfig/ConfigText";

	private static UEXmlConfigMan sInstance = null;

	private Dictionary<ConfigType, UEXmlConfigBase> mConfigs = new Dictionary<ConfigType, UEXmlConfigBase>();
	private Dictionary<string, string> mConfigTexts = null;

	public static UEXmlConfigMan GetInstance()
	{
		if (sInstance == null)
		{
			sInstance = new UEXmlConfigMan();
		}
		return sInstance;
	}

	/// <summary>
	/// The config of that type, loaded on first call; null when its file is missing or broken.
	/// </summary>
	public T GetConfig<T>(ConfigType type) where T : UEXmlConfigBase
	{
		UEXmlConfigBase config;
		if (!mConfigs.TryGetValue(type, out config))
		{
			config = LoadConfig(type);
			// A failed load is cached as null too, so a missing or broken file is loaded and
			// logged once, and later calls return null from the cache.
			mConfigs[type] = config;
		}
		// A T that does not match the type's class gives null, not an exception: asking for
		// UESystemSettingConfig with ConfigType.Charge returns null.
		return config as T;
	}

	/// <summary>
	/// The text of a config key such as INST_NAME_12; the key itself when it has none.
	/// </summary>
	public string GetConfigText(string key)
	{
		if (mConfigTexts == null)
		{
			// The dictionary is created before loading, so a missing text file is logged only
			// once, and after that every key comes back as itself.
			mConfigTexts = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>(CONFIG_TEXT_FILE);
			if (asset != null)
			{
				UEStrMap.ParseLines(asset.text, mConfigTexts);
			}
			else
			{
				UELogMan.LogError("config text table missing: " + CONFIG_TEXT_FILE, LoggerFile.LF_DEFAULT);
			}
		}
		string text;
		// A null key returns null. An unknown key comes back unchanged: INST_NAME_99 with no entry
		// returns INST_NAME_99.
		if (key != null && mConfigTexts.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	UEXmlConfigBase LoadConfig(ConfigType type)
	{
		UEXmlConfigBase config = null;
		string file = null;
		switch (type)
		{
		case ConfigType.Instance: config = new UEInstance(); file = "InstanceList"; break;
		case ConfigType.ItemPrice: config = new UEItemPriceConf(); file = "ItemPriceConfig"; break;
		case ConfigType.LoginRole: config = new UELoginRoleConf(); file = "LoginRoleConf"; break;
		case ConfigType.HomeInstanceConf: config = new UEHomeInstanceConf(); file = "HomeInstanceConf"; break;
		case ConfigType.SystemSetting: config = new UESystemSettingConfig(); file = "SystemSetting"; break;
		case ConfigType.Charge: config = new UEChargeConf(); file = "ChargeConf"; break;
		case ConfigType.SkillShortcut: config = new UESkillShortcutConfig(); file = "SkillShortcut"; break;
		case ConfigType.BuffLevelShow: config = new UEBuffLevelShowConfig(); file = "BuffLevelShow"; break;
		case ConfigType.UEUIEventConf: config = new UEUIEventConf(); file = "UIEventConf"; break;
		case ConfigType.GemCompose: config = new UEGemComposeConf(); file = "GemCompose"; break;
		case ConfigType.WeaponEnhance: config = new UEWeaponEnhanceConf(); file = "WeaponEnhance"; break;
		case ConfigType.UEClientSpecialConf: config = new UEClientSpecialConf(); file = "ClientSpecialConf"; break;
		case ConfigType.UIMiscConf: config = new UEUIMiscConf(); file = "UIMiscConf"; break;
		case ConfigType.LinkOperate: config = new UELinkOperateConfig(); file = "LinkOperate"; break;
		}
		if (config == null)
		{
			return null;
		}
		// Resources.Load takes the path without its extension, so SystemSetting loads
		// LoaclConfig/SystemSetting.xml from Resources as a text asset.
		TextAsset asset = Resources.Load<TextAsset>(CONFIG_DIR + file);
		if (asset == null)
		{
			UELogMan.LogError("xml config missing: " + CONFIG_DIR + file + ".xml", LoggerFile.LF_DEFAULT);
			return null;
		}
		// When Load returns false, the result is null, and GetConfig caches that null.
		return config.Load(asset.text) ? config : null;
	}
}
