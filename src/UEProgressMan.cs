using System;
using System.Collections.Generic;

/// <summary>
/// The timed progresses of the host (operating, gathering, the couple's travel). The last one
/// shown is on the progress bar (DlgProgressBar); one kind runs at a time, a new one of the same
/// kind replaces it.
/// </summary>
public class UEProgressMan
{
    public enum DlgProgressType
    {
        Operateing,
        Gather,
        CoupleTrans,
        Transport,
        Skill,
    }

    private List<UEProgressDescriptorBase> mProgresses = new List<UEProgressDescriptorBase>();

    // A progress ended by the server's Hide; it waits full until then.
    public void Show(DlgProgressType type, float start, float max, string title = null)
    {
        Show(type, start, max, title, true, false, null);
    }

    // With closeOnFinish it ends itself when full and calls onFinished.
    public void Show(DlgProgressType type, float start, float max, bool isForward, bool closeOnFinish, Action onFinished = null)
    {
        Show(type, start, max, null, isForward, closeOnFinish, onFinished);
    }

    void Show(DlgProgressType type, float start, float max, string title, bool isForward, bool closeOnFinish, Action onFinished)
    {
        Remove(type);
        mProgresses.Add(new UEProgressDescriptorBase(type, start, max, title, isForward, closeOnFinish, onFinished));
        UIManager.Instance.OpenDialog<DlgProgressBar>(false);
    }

    // The progress bar closes itself when none is left.
    public void Hide(DlgProgressType type)
    {
        Remove(type);
    }

    void Remove(DlgProgressType type)
    {
        mProgresses.RemoveAll(delegate(UEProgressDescriptorBase p) { return p.Type == type; });
    }

    public UEProgressDescriptorBase GetCurShowProgress()
    {
        return mProgresses.Count > 0 ? mProgresses[mProgresses.Count - 1] : null;
    }

    // deltaTime in milliseconds.
    public void Tick(float deltaTime)
    {
        UEProgressDescriptorBase[] progresses = mProgresses.ToArray();
        for (int i = 0; i < progresses.Length; i++)
        {
            if (progresses[i].Tick(deltaTime * 0.001f))
            {
                mProgresses.Remove(progresses[i]);
            }
        }
    }
}
