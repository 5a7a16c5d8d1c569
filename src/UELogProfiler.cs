/*
 * Keeps the last 30 log strings in a fixed ring buffer and draws them newest first, in yellow, at
 * the shared UEProfiler cursor.
 */
using UnityEngine;

public class UELogProfiler : UEProfilerBase
{
    private const int MAX_LOG_NUM = 30;
    private string[] mArrLogs;
    /// <summary>
    /// Slot the next AddLog writes, which is also the oldest entry once the buffer has wrapped.
    /// </summary>
    private int mCurIndex;
    public UELogProfiler()
        : base()
    {
        mArrLogs = new string[MAX_LOG_NUM];
    }

    public override void Update()
    {

    }

    public override void OnGUI()
    {
        int num = 0;
        GUIStyle givenStyle = new GUIStyle();
        givenStyle.fontSize = UEProfiler.GetFontSize();
        givenStyle.alignment = TextAnchor.UpperLeft;
        givenStyle.normal.textColor = Color.yellow;

        string info = string.Empty;
        // Walks back from the newest entry, wrapping below 0: after 32 logs, mCurIndex is 2 and
        // slots 1, 0, 29 … 2 are read. A null or empty slot ends the list.
        int index = mCurIndex - 1;
        for (int i = 0; i < MAX_LOG_NUM; i++)
        {
            if (index < 0)
            {
                index += MAX_LOG_NUM;
            }

            if (string.IsNullOrEmpty(mArrLogs[index]))
            {
                break;
            }

            info += mArrLogs[index] + "\n";
            num++;
            index--;
        }
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
            info, givenStyle);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
    }

    public void AddLog(string log)
    {
        // Overwrites the oldest slot when full.
        mArrLogs[mCurIndex] = log;
        mCurIndex++;
        mCurIndex %= MAX_LOG_NUM;
    }
}
