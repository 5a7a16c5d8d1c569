using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

using BelraVex;

/// <summary>
/// How each buff visual state shows on a player (LoaclConfig/BuffVisual.xml): one Visual element
/// each with id, effectName, bindPoint, isFollow, actName, actDuration (ms), setScale and
/// shaderType (a BuffVisualShaderType value). Loaded on first use.
/// </summary>
public class UEBuffVisualConfig : UEXmlConfigBase
{
	const string BUFF_VISUAL_FILE = "LoaclConfig/BuffVisual";

	private static UEBuffVisualConfig sInstance = null;
	private Dictionary<int, UEBuffVisual> mVisuals = new Dictionary<int, UEBuffVisual>();

	/// <summary>
	/// The visual of that state id, or null.
	/// </summary>
	public static UEBuffVisual GetBuffVisualById(int id)
	{
		if (sInstance == null)
		{
			sInstance = new UEBuffVisualConfig();
			TextAsset asset = Resources.Load<TextAsset>(BUFF_VISUAL_FILE);
			if (asset != null)
			{
				sInstance.Load(asset.text);
			}
			else
			{
				UELogMan.LogError("xml config missing: " + BUFF_VISUAL_FILE + ".xml", LoggerFile.LF_DEFAULT);
			}
		}
		UEBuffVisual visual;
		sInstance.mVisuals.TryGetValue(id, out visual);
		return visual;
	}

	protected override void ParseData(XmlDocument document)
	{
		mVisuals.Clear();
		XmlElement root = document["BuffVisual"];
		foreach (XmlElement element in root)
		{
			UEBuffVisual visual = new UEBuffVisual();
			visual.id = UEXmlTools.GetInt(element, "id");
			visual.effectName = UEXmlTools.GetStr(element, "effectName", false);
			visual.bindPoint = UEXmlTools.GetStr(element, "bindPoint", false);
			visual.isFollow = UEXmlTools.GetBool(element, "isFollow", false);
			visual.actName = UEXmlTools.GetStr(element, "actName", false);
			visual.actDuration = UEXmlTools.GetInt(element, "actDuration", false);
			visual.setScale = element.HasAttribute("setScale") ? UEXmlTools.GetFloat(element, "setScale") : 1f;
			visual.shaderType = (BuffVisualShaderType)UEXmlTools.GetInt(element, "shaderType", false);
			mVisuals[visual.id] = visual;
		}
	}
}
