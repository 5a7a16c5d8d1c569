/*
 * Draws the current world's scene data MD5 and a per-type listing of scene data ids and data sets
 * in two red columns with a fixed 19-point font.
 */
using UnityEngine;
using System.Collections.Generic;

public class UEScnInfoProfiler : UEProfilerBase
{
    private const int msgCount = 10;
    public UEScnInfoProfiler()
        : base()
    {
    }

    public override void OnGUI()
    {
        int num = 0;
        GUIStyle givenStyle = new GUIStyle();
        // A fixed size, unlike UEInfoProfiler and UELogProfiler, which use
        // UEProfiler.GetFontSize().
        givenStyle.fontSize = 19;
        givenStyle.alignment = TextAnchor.UpperLeft;
        givenStyle.normal.textColor = Color.red;

        string info = "ScnInfo:\n";
        info += GetScnDataMd5();
        num = 7;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
            info, givenStyle);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);

        // The second column starts 500 pixels to the right rather than one column width, and back
        // at the top. Its label is nine lines tall however many entries the listing holds.
        UEProfiler.mCurDispPosX += 500;
        UEProfiler.mCurDispPosY = UEProfiler.GetDispStartPosY();

        info = GetSceneDataInfo();
        num = 9;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
            info, givenStyle);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
    }

    protected string GetScnDataMd5()
    {
        string info = "scndatamd5: \n";
        UEWorld world = UEGlobal.GetCurWorld();
        if (world != null)
        {
            info += world.GetScnDataMd5();
        }

        return info;
    }

    protected string GetSceneDataInfo()
    {
        if (BelraVex.BelraVexRoot.Scene == null)
        {
            return string.Empty;
        }
        string info = "scndata(id和套数): \n";
        for (int i = 0; i < 8; ++i)
        {
            int num = 0;
            Dictionary<uint, BelraVex.UEScnData> scnDataDict = BelraVex.BelraVexRoot.Scene.GetScnDataDict((BelraVex.ScnDataType)i);
            info += ((BelraVex.ScnDataType)i).ToString() + " count: " + scnDataDict.Keys.Count + "\n";
            Dictionary<uint, BelraVex.UEScnData>.Enumerator iter = scnDataDict.GetEnumerator();
            while (iter.MoveNext())
            {
                // Three entries per row, so seven entries print as rows of 3, 3 and 1.
                if (num >= 3)
                {
                    info += "\n";
                    num = 0;
                }
                info += " id: " + iter.Current.Key + " dataset: " + iter.Current.Value.DatSet + ",";
                num++;
            }

            info += "\n";
        }

        return info;
    }
}
