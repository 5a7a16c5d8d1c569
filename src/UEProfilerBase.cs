/*
 * UEProfiler calls Update and OnGUI only while Show is set.
 */
using UnityEngine;

public class UEProfilerBase
{
    public bool Show;
    public UEProfilerBase()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnGUI()
    {
    }
}
