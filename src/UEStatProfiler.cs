/*
 * Draws a four-line green text block of frame times, managed heap size and player count at the
 * profiler's current draw position. It then moves that position down one line more than it used,
 * so the next panel starts below it with a gap.
 */
using System;
using UnityEngine;

/// <summary>
/// Panel of the game's running figures: frame times, memory and the objects around the host.
/// </summary>
public class UEStatProfiler : UEProfilerBase
{
    public UEStatProfiler()
        : base()
    {
    }

    public override void OnGUI()
    {
        GUIStyle givenStyle = new GUIStyle();
        givenStyle.fontSize = UEProfiler.GetFontSize();
        givenStyle.alignment = TextAnchor.UpperLeft;
        givenStyle.normal.textColor = Color.green;

        string info = "StatInfo:\n";
        info += "tick: " + UEGlobal.GetTickTime() + " ms, real: " + UEGlobal.GetRealTickTime() + " ms\n";
        // Integer division gives whole megabytes, rounded down: 1,572,864 bytes shows as 1.
        // Passing false reads the heap size without forcing a collection.
        info += "memory: " + (GC.GetTotalMemory(false) / (1024 * 1024)) + " MB\n";
        UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
        info += "players: " + (playerMan != null ? playerMan.GetPlayerDict().Count : 0) + "\n";
        int num = 4;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
            info, givenStyle);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
    }
}
