/*
 * Hosts the debug profilers as a MonoBehaviour. When the platform debug setting is on, Start
 * registers one instance per ProfilerType, and Update ticks the shown ones. OnGUI resets the
 * shared static cursor, then lets each shown profiler draw and move it on, in the dictionary's
 * enumeration order. With the setting off, the component disables itself, so no profiler is
 * created or drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEProfiler : MonoBehaviour
{
    public const int DISP_FONT_SIZE = 16;
    public const int DISP_START_POS_X = 10;
    public const int DISP_START_POS_Y = 10;
    public const int DISP_COLUME_WIDTH = 300;
    public const int DISP_LINE_HEIGHT = 20;
    /// <summary>
    /// Shared drawing cursor: each profiler's OnGUI reads it to place its labels and moves it past
    /// what it drew.
    /// </summary>
    public static int mCurDispPosX;
    public static int mCurDispPosY;
    private static UEProfiler mInstance = null;
    private Dictionary<ProfilerType, UEProfilerBase> mDictProfiler = new Dictionary<ProfilerType, UEProfilerBase>();

    public static UEProfiler Get()
    {
        return mInstance;
    }

    public static int GetFontSize()
    {
        return DISP_FONT_SIZE;
    }

    public static int GetDispStartPosX()
    {
        return DISP_START_POS_X;
    }

    public static int GetDispStartPosY()
    {
        return DISP_START_POS_Y;
    }

    public static int GetDispColumWidth()
    {
        return DISP_COLUME_WIDTH;
    }

    public static int GetDispLineHeight()
    {
        return DISP_LINE_HEIGHT;
    }

    void Start()
    {
        // The instance is set before the debug check, so Get returns this component even when it
        // is disabled.
        mInstance = this;

        if (UEPlatform.Platform.UseDebugSet)
        {
            this.enabled = true;
            InitProfiler();
        }
        else
        {
            this.enabled = false;
        }
    }

    private void InitProfiler()
    {
        // Dictionary.Add throws on a duplicate key, so this must run only once; Start is its only
        // caller.
        mDictProfiler.Add(ProfilerType.FPS, new UEFPSProfiler());
        mDictProfiler.Add(ProfilerType.STAT, new UEStatProfiler());
        mDictProfiler.Add(ProfilerType.INFO, new UEInfoProfiler());
        mDictProfiler.Add(ProfilerType.GESTURE, new UEGestureProfiler());
        mDictProfiler.Add(ProfilerType.ASSET, new UEAssetProfiler());
        mDictProfiler.Add(ProfilerType.LOG, new UELogProfiler());
        mDictProfiler.Add(ProfilerType.SCNINFO, new UEScnInfoProfiler());
        mDictProfiler.Add(ProfilerType.ENTITY_STAT, new UEEntityStatProfiler());
    }

    void Update()
    {
        Dictionary<ProfilerType, UEProfilerBase>.Enumerator iter = mDictProfiler.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.Show)
            {
                iter.Current.Value.Update();
            }
        }
    }

    public UEProfilerBase GetProfiler(ProfilerType type)
    {
        // Returns null for a type that was never registered, which is every type when the debug
        // setting was off.
        UEProfilerBase profiler = null;
        mDictProfiler.TryGetValue(type, out profiler);
        return profiler;
    }

    public void SwitchShowProfiler(ProfilerType type)
    {
        UEProfilerBase profiler = null;
        mDictProfiler.TryGetValue(type, out profiler);
        if (profiler == null)
        {
            return;
        }

        profiler.Show = !profiler.Show;
    }

    void OnGUI()
    {
        // Reset on every GUI event: Unity may call OnGUI several times a frame, and the profilers
        // only ever add to the cursor.
        mCurDispPosX = DISP_START_POS_X;
        mCurDispPosY = DISP_START_POS_Y;
        Dictionary<ProfilerType, UEProfilerBase>.Enumerator iter = mDictProfiler.GetEnumerator();
        while(iter.MoveNext())
        {
            if (iter.Current.Value == null)
            {
                continue;
            }

            if (!iter.Current.Value.Show)
            {
                continue;
            }

            iter.Current.Value.OnGUI();
        }
    }
}
