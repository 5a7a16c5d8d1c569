using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Which UI gestures are reported to the server, and the ids of the UI objects reported
/// (LoaclConfig/UIEventConf.xml): Event type (a UIManager.UIGestureType name), Path id path (the
/// object's hierarchy path).
/// </summary>
public class UEUIEventConf : UEXmlConfigBase
{
	private List<string> mEventTypes = new List<string>();
	private Dictionary<string, int> mPathIDs = new Dictionary<string, int>();

	public bool CanSendEvent(UIManager.UIGestureType type)
	{
		return mEventTypes.Contains(type.ToString());
	}

	/// <summary>
	/// The id of the object at that path, or 0 when it isn't reported.
	/// </summary>
	public int GetIDByPath(string path)
	{
		int id;
		if (path != null && mPathIDs.TryGetValue(path, out id))
		{
			return id;
		}
		return 0;
	}

	protected override void ParseData(XmlDocument document)
	{
		mEventTypes.Clear();
		mPathIDs.Clear();
		XmlElement root = document["UIEventConf"];
		foreach (XmlElement element in root)
		{
			if (element.Name == "Event")
			{
				mEventTypes.Add(UEXmlTools.GetStr(element, "type"));
			}
			else if (element.Name == "Path")
			{
				mPathIDs[UEXmlTools.GetStr(element, "path")] = UEXmlTools.GetInt(element, "id");
			}
		}
	}
}
