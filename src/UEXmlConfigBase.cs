using System;
using System.Xml;

using BelraVex;

/// <summary>
/// Base of the XML client configs: Load parses the text and hands the document to ParseData.
/// </summary>
public class UEXmlConfigBase
{
	public bool Load(string xmlText)
	{
		XmlDocument document = new XmlDocument();
		try
		{
			document.LoadXml(xmlText);
			ParseData(document);
		}
		catch (Exception e)
		{
			UELogMan.LogError(GetType().Name + " failed to load: " + e.Message, LoggerFile.LF_DEFAULT);
			return false;
		}
		return true;
	}

	protected virtual void ParseData(XmlDocument document)
	{
	}
}
