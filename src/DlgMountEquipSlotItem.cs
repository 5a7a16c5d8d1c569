/*
 * Shows one equipment slot of a mount. Init binds the remove and hover buttons and tints the frame
 * by quality, and SetGemId fills or empties the slot. A tid of 0 means empty, which hides the
 * remove and hover buttons and shows the inlay flag, while a filled slot hides both flags. A
 * remove click is passed to the stored handler along with the slot number that Init set.
 */
using System;
using UnityEngine;

public class DlgMountEquipSlotItem : DlgInventoryItem
{
    public DlgButton RemoveBtn;
    public DlgButton ShowHoverBtn;
    public DlgButton LongPressShowHoverBtn;

    public GameObject InlayFlag;
    public GameObject CanNotInlayFlag;
    public UISprite _Slotframe;
    
    public Transform EffectNode;
    /// <summary>
    /// PlayEffect loads this under EffectNode through UEGlobal.AddUIEffect, and ResetEffect clears
    /// it by destroying every child of that node.
    /// </summary>
    public string LevelUpEffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang"; 

    private Action<int> UnlayHandler;
    private uint mMountEquipTid = 0;
    private int mSlot;
    private int Quality;

    // Use this for initialization
    public void Init(int slot, int quality)
    {
        mSlot = slot;
        this.Quality = quality;
        if (RemoveBtn != null)
        {
            RemoveBtn.SetOnClickCallback(UnlayClickHandler);
        }
        if(ShowHoverBtn != null)
        {
            ShowHoverBtn.SetOnClickCallback(ShowHoverClickHandler);
        }
        if (LongPressShowHoverBtn != null)
        {
            LongPressShowHoverBtn.SetOnLongPressCallback(ShowHoverClickHandler);
        }

        if(_Slotframe != null)
        {
            _Slotframe.color = UEUtility.GetQualityColor32(Quality);
        }

        // Clears any effects left over from earlier use of this slot item.
        ResetEffect();
    }

    //播放特效
    public void PlayEffect()
    {
        UEGlobal.AddUIEffect(LevelUpEffectPath, EffectNode);
    }

    //重置特效
    public void ResetEffect()
    {
        if (EffectNode != null)
        {
            UEMonoTools.DestroyAllChildren(EffectNode.gameObject);
        }
    }

    public void SetGemId(uint tid)
    {
        mMountEquipTid = tid;
        if (tid == 0)
        {
            SetItem(null);
            if (RemoveBtn != null)
            {
                RemoveBtn.Show(false);
            }
            if(ShowHoverBtn != null)
            {
                ShowHoverBtn.Show(false);
            }
        }
        else
        {
            SetItem(tid);
            if (RemoveBtn != null)
            {
                RemoveBtn.Show(true);
            }

            if(ShowHoverBtn != null)
            {
                ShowHoverBtn.Show(true);
            }
        }
        // Passing true means an empty slot shows InlayFlag. SetInlayFlag ignores the argument once
        // a tid is set.
        SetInlayFlag(true);
    }

    public void SetUnlayClickHandler(Action<int> auction)
    {
        UnlayHandler = auction;
    }


    void UnlayClickHandler()
    {
        if (UnlayHandler != null)
        {
            UnlayHandler(mSlot);
        }
    }

    void ShowHoverClickHandler()
    {
        UIUtility.ShowIvtrItemHover(mMountEquipTid, DlgEquipHover.From.Other);
    }

    public bool IsNull()
    {
        return (0 == mMountEquipTid);
    }

    public uint GetGemId()
    {
        return mMountEquipTid;
    }

    //是否显示镶嵌标记
    public void SetInlayFlag(bool isShow)
    {
        // Nothing changes unless both flags are assigned. For an empty slot exactly one flag is
        // visible, chosen by isShow.
        if (InlayFlag == null || CanNotInlayFlag == null)
        {
            return;
        }

        if (mMountEquipTid != 0)
        {
            InlayFlag.SetActive(false);
            CanNotInlayFlag.SetActive(false);
        }
        else
        {
            InlayFlag.SetActive(isShow);
            CanNotInlayFlag.SetActive(!isShow);
        }
    }

    void OnDestroy()
    {
        // Drops the handler so the destroyed item no longer refers to the owner's callback.
        UnlayHandler = null;
    }
}
