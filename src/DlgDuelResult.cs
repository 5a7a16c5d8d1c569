/*
 * Shows a duel outcome for three seconds. OnInit hides all three result nodes and schedules Close,
 * and SetResult then shows the matching node and plays its tween.
 */
using UnityEngine;

public class DlgDuelResult : DlgPanel
{
    #region Private Members

    private float RESULT_SHOW_SECOND = 3.0f;

    #endregion

    #region Public Members

    public GameObject WinNode;

    public GameObject LoseNode;

    public GameObject DrawNode;

    #endregion

    #region Mono


    public override void OnInit()
    {
        base.OnInit();
        if (WinNode != null)
        {
            WinNode.SetActive(false);
        }

        if (LoseNode != null)
        {
            LoseNode.SetActive(false);
        }

        if (DrawNode != null)
        {
            DrawNode.SetActive(false);
        }

        // Close runs by name after RESULT_SHOW_SECOND, timed from OnInit rather than from
        // SetResult.
        Invoke("Close", RESULT_SHOW_SECOND);
    }

    /// <summary>
    /// The tween index is the result value plus one: win plays 1, lose plays 2 and draw plays 3.
    /// Any other value shows nothing and plays no tween.
    /// </summary>
    public void SetResult(DUEL_RESULT result)
    {
        switch (result)
        {
            case DUEL_RESULT.DUEL_WIN:
                if (WinNode != null)
                {
                    WinNode.SetActive(true);
                }
                UEUITools.PlayTween(this, 1, true, null, false);
                break;
            case DUEL_RESULT.DUEL_LOSE:
                if (LoseNode != null)
                {
                    LoseNode.SetActive(true);
                }
                UEUITools.PlayTween(this, 2, true, null, false);
                break;
            case DUEL_RESULT.DUEL_DRAW:
                if (DrawNode != null)
                {
                    DrawNode.SetActive(true);
                }
                UEUITools.PlayTween(this, 3, true, null, false);
                break;
            default:
                break;
        }        
    }

    #endregion


    /// <summary>
    /// Values 0 to 2 select the win, lose and draw nodes and tweens in SetResult.
    /// </summary>
    public enum DUEL_RESULT
    {
        DUEL_WIN = 0,

        DUEL_LOSE = 1,

        DUEL_DRAW = 2,
    }

}
