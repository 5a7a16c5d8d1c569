using UnityEngine;

/// <summary>
/// The victory animation shown over an instance's result; it closes by itself.
/// </summary>
public class DlgDungeonVictory : DlgPanel
{
    public UIPlayTween _victoryTween;
    public float ShowTime = 2.0f;

    public override void OnShow()
    {
        base.OnShow();
        if (_victoryTween != null)
        {
            _victoryTween.resetOnPlay = true;
            _victoryTween.Play(true);
        }
        CancelInvoke("Close");
        Invoke("Close", ShowTime);
    }
}
