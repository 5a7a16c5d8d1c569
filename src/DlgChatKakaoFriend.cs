/*
 * Each showing rebuilds the list from the friend man's friends, keeping only those whose accountId
 * is not empty, and inits the grid with no cell selected. Cells are filled through
 * DlgChatRoleCellBase. Choosing a cell hands that friend's id to DlgChatMain.ChatWithFriend.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friends made through the platform account (they carry an account id); choosing one opens the conversation with them.
/// </summary>
public class DlgChatKakaoFriend : DlgPanel
{
    public DlgGridView FriendView;

    private List<UEFriendMan.FRIEND> mFriends = new List<UEFriendMan.FRIEND>();

    public override void OnShow()
    {
        base.OnShow();
        mFriends.Clear();
        UEFriendMan man = UEGlobal.GetFriendMan();
        if (man != null)
        {
            List<UEFriendMan.FRIEND> all = man.GetFriends();
            for (int i = 0; i < all.Count; i++)
            {
                // Both null and empty account ids are left out. Temporary friends are never read
                // here.
                if (!string.IsNullOrEmpty(all[i].accountId))
                {
                    mFriends.Add(all[i]);
                }
            }
        }
        if (FriendView != null)
        {
            FriendView.Init(mFriends.Count, OnCreateFriend, OnSelectFriend);
            FriendView.UpdateView(-1);
        }
    }

    void OnCreateFriend(DlgGridCell cell, int index)
    {
        DlgChatRoleCellBase roleCell = cell as DlgChatRoleCellBase;
        // A cell of any other type is left untouched.
        if (roleCell != null && index < mFriends.Count)
        {
            roleCell.Init(mFriends[index]);
        }
    }

    void OnSelectFriend(DlgGridCell cell, int index)
    {
        if (index < mFriends.Count)
        {
            DlgChatMain.ChatWithFriend(mFriends[index].id);
        }
    }
}
