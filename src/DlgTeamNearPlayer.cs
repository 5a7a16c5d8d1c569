/*
 * OnShow collects every player from the player manager's dictionary that the team manager maps to
 * no team, or every player when there is no team manager, and sizes the grid to that list. Picking
 * a cell stores its index; the invite button sends TeamInvite for the stored player and shows a
 * notice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Players around the host who are in no team, to invite (UEC2SDlv.TeamInvite).
/// </summary>
public class DlgTeamNearPlayer : DlgPanel
{
    public DlgGridView PlayerView;
    public DlgButton InviteBtn;

    /// <summary>
    /// Snapshot from the last OnShow, in the dictionary's enumeration order.
    /// </summary>
    private List<UEElsePlayer> mPlayers = new List<UEElsePlayer>();
    private int mSelected = -1;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (InviteBtn != null)
        {
            InviteBtn.SetOnClickCallback(OnInviteClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        mPlayers.Clear();
        UEPlayerMan man = UEGlobal.GetPlayerMan();
        UETeamMan teamMan = UEGlobal.GetTeamMan();
        if (man != null)
        {
            foreach (UEElsePlayer player in man.GetPlayerDict().Values)
            {
                if (player != null && (teamMan == null || teamMan.GetTeamByPlayId(player.CID) == null))
                {
                    mPlayers.Add(player);
                }
            }
        }
        // Reset on every rebuild so an old index cannot point into the new list; -1 means nothing
        // picked, and the invite button then does nothing.
        mSelected = -1;
        if (PlayerView != null)
        {
            PlayerView.Init(mPlayers.Count, OnCreatePlayer, OnSelectPlayer);
            PlayerView.UpdateView(-1);
        }
    }

    void OnCreatePlayer(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetComponentInChildren<UILabel>();
        if (label != null && index < mPlayers.Count)
        {
            label.text = mPlayers[index].Name + " Lv." + mPlayers[index].Level;
        }
    }

    void OnSelectPlayer(DlgGridCell cell, int index)
    {
        mSelected = index;
    }

    void OnInviteClick()
    {
        if (mSelected >= 0 && mSelected < mPlayers.Count)
        {
            UEC2SDlv.TeamInvite(mPlayers[mSelected].CID);
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_INVITE_SENT"), DlgTipMan.MessageType.SUCCES);
        }
    }
}
