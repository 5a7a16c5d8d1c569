using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's offline-arena challenges of this session, newest first: when, and won or lost.
/// The result dialog adds each challenge (AddRecord).
/// </summary>
public class DlgArenaCombatLog : DlgPanel
{
    public const int MAX_RECORD = 20;

    public UILabel LogLabel;

    private static List<string> msRecords = new List<string>();

    public static void AddRecord(bool win)
    {
        msRecords.Insert(0, UETimeUtil.GetServDateTime().ToString("HH:mm") + " " + UEGlobal.GetString(win ? "ARENA_WIN" : "ARENA_LOSE"));
        if (msRecords.Count > MAX_RECORD)
        {
            msRecords.RemoveAt(msRecords.Count - 1);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (LogLabel == null)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < msRecords.Count; i++)
        {
            sb.Append(msRecords[i]).Append('\n');
        }
        LogLabel.text = sb.ToString();
    }
}
