/*
 * Queues tip requests and shows them one at a time from Tick. Each dequeued tip opens its dialog.
 * If the dialog implements ITipTween, its GetNextTipTime becomes the wait before the next tip. The
 * wait is kept in seconds and counted down by millisecond ticks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the host's animated tips (level up, fight power change, property gains, server level)
/// one after another: a tip waits until the one before it says the next may come
/// (ITipTween.GetNextTipTime, seconds).
/// </summary>
public class UETipTweenMan
{
    public enum TipTweenType
    {
        LvlUp,
        FightPoint,         // args: old fight power, new fight power
        Prop,               // args: the List<DlgTipProp.PlayerPropInc>
        ServerLevelChange,
    }

    public interface ITipTween
    {
        float GetNextTipTime();
    }

    private class TipTween
    {
        public TipTweenType type;
        public object[] args;
    }

    private Queue<TipTween> mTweens = new Queue<TipTween>();
    /// <summary>
    /// Seconds left before the next tip may open. At 0 or less, Tick dequeues the next tip.
    /// </summary>
    private float mWaitTime = 0f;

    public void AddTween(TipTweenType type, params object[] args)
    {
        TipTween tween = new TipTween();
        tween.type = type;
        tween.args = args;
        mTweens.Enqueue(tween);
    }

    // deltaTime in milliseconds.
    public void Tick(uint deltaTime)
    {
        // A tick that counts down never also shows a tip. With a 1.5 s wait and 1000 ms ticks, the
        // wait goes from 1.5 to 0.5, then from 0.5 to -0.5, and the next tip opens on the third
        // tick.
        if (mWaitTime > 0f)
        {
            mWaitTime -= deltaTime * 0.001f;
            return;
        }
        if (mTweens.Count > 0)
        {
            ITipTween tip = ShowTween(mTweens.Dequeue());
            // A null dialog, or one that is not an ITipTween, sets no wait, so the next queued tip
            // opens on the next tick.
            mWaitTime = tip != null ? tip.GetNextTipTime() : 0f;
        }
    }

    ITipTween ShowTween(TipTween tween)
    {
        UIManager uiMan = UIManager.Instance;
        switch (tween.type)
        {
            case TipTweenType.LvlUp:
                return uiMan.OpenDialog<DlgLevelUp>(false);
            case TipTweenType.FightPoint:
                {
                    DlgFightPointTip dlg = uiMan.OpenDialog<DlgFightPointTip>(false);
                    if (dlg != null && tween.args.Length >= 2)
                    {
                        dlg.Init((int)tween.args[0], (int)tween.args[1]);
                    }
                    // args[0] and args[1] are unboxed as int, so callers must pass int values, the
                    // old power first.
                    return dlg as ITipTween;
                }
            case TipTweenType.Prop:
                {
                    DlgTipProp dlg = uiMan.OpenDialog<DlgTipProp>(false);
                    if (dlg != null && tween.args.Length >= 1)
                    {
                        dlg.Init(tween.args[0] as List<DlgTipProp.PlayerPropInc>);
                    }
                    return dlg;
                }
            case TipTweenType.ServerLevelChange:
                {
                    DlgServerLevelUp dlg = uiMan.OpenDialog<DlgServerLevelUp>(false);
                    // A server level dialog that cannot show is closed at once and returns null,
                    // so the queue moves on at the next tick.
                    if (dlg != null && !dlg.CanShow())
                    {
                        dlg.Close();
                        return null;
                    }
                    return dlg;
                }
        }
        return null;
    }
}
