/*
 * An inventory item for a mount equipment entry that can show one of three inlay hints: better,
 * worse or cannot inlay.
 */
using UnityEngine;


public class DlgMountEquipItem : DlgInventoryItem
{
    public GameObject BetterInlayTip;
    public GameObject WorseInlayTip;
    public GameObject CanNotInlayTip;

    /// <summary>
    /// 状态
    /// </summary>
    public enum State
    {
        BETTER = 0,
        WORSE,
        CANNOTINLAY
    }

    /// <summary>
    /// Each tip is active only when state matches, so at most one tip shows, and any unassigned tip
    /// is skipped. HideInlayUI turns all three off.
    /// </summary>
    public void ShowBetterInlayUI(State state)
    {
        if (BetterInlayTip != null)
        {
            BetterInlayTip.SetActive(state == State.BETTER);
        }

        if (WorseInlayTip != null)
        {
            WorseInlayTip.SetActive(state == State.WORSE);
        }

        if (CanNotInlayTip != null)
        {
            CanNotInlayTip.SetActive(state == State.CANNOTINLAY);
        }
    }

    public void HideInlayUI()
    {
        if (BetterInlayTip != null)
        {
            BetterInlayTip.SetActive(false);
        }

        if (WorseInlayTip!= null)
        {
            WorseInlayTip.SetActive(false);
        }

        if(CanNotInlayTip != null)
        {
            CanNotInlayTip.SetActive(false);
        }
    }
}
