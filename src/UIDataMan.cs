/*
 * A table loads on its first request through GetGroups, which also builds an id index, so
 * GetDataDic and GetData work off the same row objects. Load finds the row class by name, either
 * from the exception table or as UIData plus the type name. It creates one instance per line by
 * reflection and lets that instance read its own tab-split columns. GetDataList flattens the
 * groups and GetDataLists keeps them; both build fresh lists on each call and skip rows that are
 * not T. A failed load is cached as an empty table and not retried.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// The UI data tables, each loaded on first use from Resources/UIData/&lt;UIDataType name&gt;
/// (a text file). Its first line names the columns and is skipped; then one row a line, columns
/// split by tabs, read by the table's UIData class. A blank line starts a new group of rows
/// (GetDataLists); lines starting with '#' are comments.
/// </summary>
public class UIDataMan
{
    public const string DATA_PATH = "UIData/";

    // Tables whose row class isn't named UIData + the type's name.
    private static Dictionary<UIDataType, string> msClassNames = new Dictionary<UIDataType, string>()
    {
        { UIDataType.FightPowerHelper, "UIDataFPHelper" },
        { UIDataType.OneKeyAutoMatch, "UIDataAutoMatch" },
        { UIDataType.VIP, "UIDataVip" },
    };

    private Dictionary<UIDataType, List<List<UIDataBase>>> mGroups = new Dictionary<UIDataType, List<List<UIDataBase>>>();
    private Dictionary<UIDataType, Dictionary<int, UIDataBase>> mDics = new Dictionary<UIDataType, Dictionary<int, UIDataBase>>();

    public List<T> GetDataList<T>(UIDataType type) where T : UIDataBase
    {
        List<T> list = new List<T>();
        List<List<UIDataBase>> groups = GetGroups(type);
        for (int i = 0; i < groups.Count; i++)
        {
            for (int j = 0; j < groups[i].Count; j++)
            {
                T row = groups[i][j] as T;
                if (row != null)
                {
                    list.Add(row);
                }
            }
        }
        return list;
    }

    public List<List<T>> GetDataLists<T>(UIDataType type) where T : UIDataBase
    {
        List<List<T>> lists = new List<List<T>>();
        List<List<UIDataBase>> groups = GetGroups(type);
        for (int i = 0; i < groups.Count; i++)
        {
            List<T> list = new List<T>();
            for (int j = 0; j < groups[i].Count; j++)
            {
                T row = groups[i][j] as T;
                if (row != null)
                {
                    list.Add(row);
                }
            }
            lists.Add(list);
        }
        return lists;
    }

    public Dictionary<int, UIDataBase> GetDataDic(UIDataType type)
    {
        GetGroups(type);
        // GetGroups always fills mDics[type] together with mGroups, so this lookup finds the type
        // even when the table is empty.
        return mDics[type];
    }

    // The row with that id; null when there is none.
    public UIDataBase GetData(UIDataType type, int id)
    {
        UIDataBase row;
        GetDataDic(type).TryGetValue(id, out row);
        return row;
    }

    List<List<UIDataBase>> GetGroups(UIDataType type)
    {
        List<List<UIDataBase>> groups;
        if (!mGroups.TryGetValue(type, out groups))
        {
            groups = Load(type);
            mGroups[type] = groups;
            Dictionary<int, UIDataBase> dic = new Dictionary<int, UIDataBase>();
            for (int i = 0; i < groups.Count; i++)
            {
                for (int j = 0; j < groups[i].Count; j++)
                {
                    // A later row with the same id replaces the earlier one in the index, while
                    // both rows stay in the groups and lists.
                    dic[groups[i][j].id] = groups[i][j];
                }
            }
            mDics[type] = dic;
        }
        return groups;
    }

    List<List<UIDataBase>> Load(UIDataType type)
    {
        List<List<UIDataBase>> groups = new List<List<UIDataBase>>();
        string className;
        if (!msClassNames.TryGetValue(type, out className))
        {
            className = "UIData" + type.ToString();
        }
        // Type.GetType with a bare name searches only the calling assembly and mscorlib, so the
        // row class must be a top-level type without a namespace in one of them.
        Type rowType = Type.GetType(className);
        if (rowType == null || !typeof(UIDataBase).IsAssignableFrom(rowType))
        {
            UELogMan.LogError("UIDataMan: no row class " + className + " for " + type, LoggerFile.LF_DEFAULT);
            return groups;
        }
        TextAsset asset = Resources.Load<TextAsset>(DATA_PATH + type.ToString());
        if (asset == null)
        {
            UELogMan.LogError("UIDataMan: no table " + DATA_PATH + type.ToString(), LoggerFile.LF_DEFAULT);
            return groups;
        }

        // Removing '\r' first makes files with Windows line ends split the same way as files that
        // use only '\n'.
        string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
        List<UIDataBase> group = new List<UIDataBase>();
        // Line 0 names the columns.
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i];
            // A blank or whitespace-only line closes the current group. Several blank lines in a
            // row make no empty group.
            if (line.Trim().Length == 0)
            {
                if (group.Count > 0)
                {
                    groups.Add(group);
                    group = new List<UIDataBase>();
                }
                continue;
            }
            // Only a line with '#' as its very first character is a comment; " #x", with a leading
            // space, is read as a row.
            if (line.StartsWith("#"))
            {
                continue;
            }
            UIDataBase row = (UIDataBase)Activator.CreateInstance(rowType);
            if (row.Load(line.Split('\t')))
            {
                group.Add(row);
            }
            else
            {
                // i counts from the header, which is 0, so the first data row is reported as 1.
                UELogMan.LogError("UIDataMan: bad row " + i + " in " + type, LoggerFile.LF_DEFAULT);
            }
        }
        // The last group has no blank line after it, so it is added here.
        if (group.Count > 0)
        {
            groups.Add(group);
        }
        return groups;
    }
}
