/*
 * Renders one bag slot and tracks its state. SetItem(packIndex, state, item) is the path the grid
 * uses: Empty and Locked hide the content, Locked also shows _lock, and Occupied fills the slot
 * through SetItemContent; the other overloads set an item directly. SetItemContent and
 * ShowFakeQuality both drive two optional quality effects that load asynchronously. The Wanted
 * flags record the latest request and the Loading flags mark a pending load, so a late callback
 * either keeps or destroys its effect. Every visual field is optional and checked for null before
 * use.
 */
using System;
using UnityEngine;

/// <summary>
/// 背包上的一个ui组成（包含边框显示等等信息） 
/// 用来标识、展示每一个背包格子的显示、状态转换
/// </summary>
public class DlgInventoryItem : MonoBehaviour
{
    /// <summary>
    /// Set by the grid. DlgInventory reads Locked to offer slot unlocking.
    /// </summary>
    public enum State
    {
        Occupied,
        Empty,
        Locked,
    }

    /// <summary>
    /// Holds the slot index within the whole bag, not the in-page cell index; on page 1, cell 5
    /// holds 29.
    /// </summary>
    public int PackIndex = -1;                   // the index of the inventory in the UEInventoryPak

    public UISprite _icon;
    public UISprite _iconBg;
    public UISprite _frame;
    public UISprite _defaultIcon;
    public UISprite _bindLock;
    public UISprite _levelSp;
    public UILabel _nameLabel;
    public UILabel _countLabel;
    public UILabel _reinforce;
    public GameObject _freeze;

    public UILabel TotalNumLabel= null;        //总数

    public State IvtrSlotState { get; set; }

    public UEIvtrItem IvtrItem;

    public GameObject EffectRoot;
    public GameObject OrangeRoot;
    public GameObject PurpleRoot;
    public GameObject NewGetTag;
    public GameObject BetterFPTag;
    public GameObject CanNotPutTag;

    /// <summary>
    /// Changes SetItemCount's handling of counts of 1 or less: the label object is hidden instead
    /// of having its text blanked.
    /// </summary>
    public bool ActiveCountLabelIfOne = false;

    private const string ORANGE_EFFECTPATH = "Effect&UI&Prefabs&UI_Orange_Effect";
    private const string PURPLE_EFFECTPATH = "Effect&UI&Prefabs&UI_Purple_Effect";

    /// <summary>
    /// Loaded effect instances; each stays null until its load callback keeps one.
    /// </summary>
    private UIEffect mOrangeEffect;
    private UIEffect mPurpleEffect;
    /// <summary>
    /// True from the load request until its callback runs, which blocks duplicate requests in
    /// between.
    /// </summary>
    private bool mOrangeLoading;
    private bool mPurpleLoading;
    /// <summary>
    /// The state most recently asked for. The load callbacks check these flags to decide whether a
    /// result that arrives late is still wanted.
    /// </summary>
    private bool mOrangeWanted;
    private bool mPurpleWanted;
    public GameObject _lock = null;
    private UIEffectNode mEffectNode;

    void Start()
    {
        if (EffectRoot != null)
        {
            // Cached for ResetEffectDepth; stays null when EffectRoot is missing or has no
            // UIEffectNode.
            mEffectNode = EffectRoot.GetComponent<UIEffectNode>();
        }
    }

    /// <summary>
    /// Applies quality visuals without needing an item. Quality 4 requests the purple effect, 5
    /// requests the orange one, and any other value destroys both. The name label and frame take
    /// the quality colour.
    /// </summary>
    public void ShowFakeQuality(int Quality)
    {
        // The Wanted flags are set before any load starts so the callback sees the latest request,
        // e.g. changing from 4 to 3 during a load makes the callback destroy the purple effect.
        mPurpleWanted = Quality == 4;
        mOrangeWanted = Quality == 5;
        if (Quality == 4)
        {
            // Effects load asynchronously and are stored in the callback. A pending flag keeps a
            // second call made before that callback runs from requesting another effect.
            if (mPurpleEffect == null && !mPurpleLoading && EffectRoot != null)
            {
                mPurpleLoading = true;
                UEGlobal.AddUIEffect(PURPLE_EFFECTPATH,
                    EffectRoot.transform, AddPurpleEffectCallBack);
            }
        }
        else if (mPurpleEffect != null)
        {
            mPurpleEffect.Destory();
            mPurpleEffect = null;
        }

        if (Quality == 5)
        {
            if (mOrangeEffect == null && !mOrangeLoading && EffectRoot != null)
            {
                mOrangeLoading = true;
                UEGlobal.AddUIEffect(ORANGE_EFFECTPATH,
                    EffectRoot.transform, AddOrangeEffectCallBack);
            }
        }
        else if (mOrangeEffect != null)
        {
            mOrangeEffect.Destory();
            mOrangeEffect = null;
        }

        if (_nameLabel != null)
        {
            _nameLabel.color = UEUtility.GetQualityColor32(Quality);
        }

        if (_frame != null)
        {
            _frame.color = UEUtility.GetQualityColor32(Quality);
        }
    }


    /// <summary>
    /// 初始化背包格子的状态
    /// </summary>
    /// <param name="packIndex">当前格子的在当前背包中格子的index</param>
    /// <param name="st">当前格子状态， 比如未占用、被占用</param>
    /// <param name="item">当前的道具信息</param>
    public void SetItem(int packIndex, State st, UEIvtrItem item = null)
    {
        // Index, state and item are always replaced, even when item is null.
        PackIndex = packIndex;
        IvtrSlotState = st;
        IvtrItem = item;
        if (_lock != null)
        {
            // Hidden up front so that only the Locked case turns it back on.
            _lock.SetActive(false);
        }
        switch (st)
        {
            case State.Empty:
                ShowItem(false);
                break;

            case State.Locked:
                ShowItem(false);
                if (_lock != null)
                {
                    _lock.SetActive(true);
                }
                break;

            case State.Occupied:
                // Passing Occupied with a null item still hides the slot, because SetItemContent
                // falls back to ShowItem(false).
                SetItemContent();
                break;
        }
    }

    public void SetItem(uint tid)
    {
        // Looks up item info by tid and shows it without touching PackIndex or IvtrSlotState.
        SetItem(UEDataUtil.GetIvrtInfo(tid));
    }

    /// <summary>
    /// 填充背包格子item的状态：
    /// 比如占用了、被绑定了、装备了，显示边框、图标等等
    /// </summary>
    public void SetItem(UEIvtrItem item, int count = -1)
    {
        // PackIndex and IvtrSlotState stay unchanged. A count of -1 keeps the count from
        // SetItemContent; any other value overrides it.
        IvtrItem = item;
        if (_lock != null)
        {
            _lock.SetActive(false);
        }
        SetItemContent();

        if (count != -1)
        {
            SetItemCount(count);
        }
    }

    /// <summary>
    /// Turns every part on or off together; the default icon is the inverse. SetItemContent calls
    /// this with true first and then narrows each part to the item.
    /// </summary>
    protected virtual void ShowItem(bool isShow)
    {
        if (_bindLock != null)
        {
            _bindLock.gameObject.SetActive(isShow);
        }
        if (_freeze != null)
        {
            _freeze.SetActive(isShow);
        }

        if (_defaultIcon != null)
        {
            _defaultIcon.gameObject.SetActive(!isShow);
        }

        if (_icon != null)
        {
            _icon.gameObject.SetActive(isShow);
        }

        if (_iconBg != null)
        {
            if (isShow)
            {
                _iconBg.alpha = 1.0f;
            }
            else
            {
                // Empty and locked slots keep a dimmed background rather than hiding it.
                _iconBg.alpha = 0.4f;
            }
        }

        if (_countLabel != null)
        {
            _countLabel.gameObject.SetActive(isShow);
        }

        if (_frame != null)
        {
            _frame.gameObject.SetActive(isShow);
        }

        if (_nameLabel != null)
        {
            _nameLabel.gameObject.SetActive(isShow);
        }

        if (_reinforce != null)
        {
            _reinforce.gameObject.SetActive(isShow);
        }

        if (_levelSp != null)
        {
            _levelSp.gameObject.SetActive(isShow);
        }
        if (TotalNumLabel != null)
        {
            TotalNumLabel.gameObject.SetActive(isShow);
        }

        if (EffectRoot != null)
        {
            EffectRoot.SetActive(isShow);
        }

        // The suite roots are only ever switched off here; SetItemContent decides when they turn
        // on.
        if (OrangeRoot != null && !isShow)
        {
            OrangeRoot.SetActive(false);
        }

        if (PurpleRoot != null && !isShow)
        {
            PurpleRoot.SetActive(false);
        }

        if (NewGetTag != null)
        {
            NewGetTag.SetActive(isShow);
        }
        if (BetterFPTag != null)
        {
            BetterFPTag.SetActive(isShow);
        }
        if (CanNotPutTag != null)
        {
            CanNotPutTag.SetActive(isShow);
        }
    }
    /// <summary>
    /// Dereferences IvtrItem, so it expects an item to be set. The better-item tag applies only to
    /// equipment, and the new tag follows the item's ShowNewTag.
    /// </summary>
    public void reFreshFlag() 
    {
        if (BetterFPTag != null)
        {
            if (IvtrItem.IsEquipment())
            {
               bool ret = UIUtility.IsEquipBetter((UEIvtrEquip)IvtrItem);
               BetterFPTag.SetActive(ret);
            }
            else
            {
                BetterFPTag.SetActive(false);
            }
        }
        if (NewGetTag != null)
        {
            NewGetTag.SetActive(IvtrItem.ShowNewTag);
        }
    }
    /// <summary>
    /// Begins with ShowItem(true), so every part is visible. The steps that follow hide or adjust
    /// each part to match the item. A null item hides the slot and destroys both effects.
    /// </summary>
    protected virtual void SetItemContent()
    {
        if (IvtrItem != null)
        {
            ShowItem(true);

            if (_nameLabel != null)
            {
                _nameLabel.text = IvtrItem.Name;
                UIUtility.AppendDebugID(_nameLabel, IvtrItem.Tid);
                _nameLabel.color = UEUtility.GetQualityColor32(IvtrItem.Quality);
            }

            if (_icon != null)
            {
                UEUITools.SetSpriteName(_icon, IvtrItem.GetIconName(), UEUITools.SpriteSetType.None);
            }

            // The same effect bookkeeping as ShowFakeQuality, driven here by the item's own
            // quality.
            mPurpleWanted = IvtrItem.Quality == 4;
            mOrangeWanted = IvtrItem.Quality == 5;
            if (IvtrItem.Quality == 4)
            {
                if (mPurpleEffect == null && !mPurpleLoading && EffectRoot != null)
                {
                    mPurpleLoading = true;
                    UEGlobal.AddUIEffect(PURPLE_EFFECTPATH,
                        EffectRoot.transform, AddPurpleEffectCallBack);
                }
            }
            else if (mPurpleEffect != null)
            {
                mPurpleEffect.Destory();
                mPurpleEffect = null;
            }

            if (IvtrItem.Quality == 5)
            {
                if (mOrangeEffect == null && !mOrangeLoading && EffectRoot != null)
                {
                    mOrangeLoading = true;
                    UEGlobal.AddUIEffect(ORANGE_EFFECTPATH,
                        EffectRoot.transform, AddOrangeEffectCallBack);
                }
            }
            else if (mOrangeEffect != null)
            {
                mOrangeEffect.Destory();
                mOrangeEffect = null;
            }

            // Suite roots light up only for equipment with ShowSuiteFlag at quality 5 or 4.
            // CanNotPutTag shows when CanEquipPutOnBase(true) returns false. Items that are not
            // equipment turn all three off.
            if (IvtrItem as UEIvtrEquip != null)
            {
                UEIvtrEquip equip = IvtrItem as UEIvtrEquip;
                if (OrangeRoot != null)
                {
                    if (equip != null && equip.Quality == 5 && equip.ShowSuiteFlag)
                    {
                        OrangeRoot.SetActive(true);
                    }
                    else
                    {
                        OrangeRoot.SetActive(false);
                    }
                }

                if (PurpleRoot != null)
                {
                    if (equip != null && equip.Quality == 4 && equip.ShowSuiteFlag)
                    {
                        PurpleRoot.SetActive(true);
                    }
                    else
                    {
                        PurpleRoot.SetActive(false);
                    }
                }
                if (CanNotPutTag != null)
                {
                    if (equip != null)
                    {
                        CanNotPutTag.SetActive(!equip.CanEquipPutOnBase(true));
                    }
                    else
                    {
                        CanNotPutTag.SetActive(false);
                    }
                }
            }
            else
            {
                if (OrangeRoot != null)
                {
                    OrangeRoot.SetActive(false);
                }

                if (PurpleRoot != null)
                {
                    PurpleRoot.SetActive(false);
                }
                if (CanNotPutTag != null)
                {
                    CanNotPutTag.SetActive(false);
                }
            }


            SetItemCount(IvtrItem.Count);

            if (TotalNumLabel != null)
            {
                // Shows the host's total for this tid across its packs, or "0" when there is no
                // pack set.
                TotalNumLabel.text = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum(IvtrItem.Tid, true).ToString() : "0";
            }

            if (_frame != null)
            {
                _frame.color = UEUtility.GetQualityColor32(IvtrItem.Quality);
            }

            if (_bindLock != null)
            {
                _bindLock.gameObject.SetActive(IvtrItem.IsBind());
            }

			UEIvtrEquip equipment = IvtrItem as UEIvtrEquip;
			if (_reinforce != null) {
				// Example: reinforceLv 3 shows "+3". Level 0 and items that are not equipment show
				// empty text.
				if (equipment != null && equipment.EquipProp.reinforceLv > 0)
                {
					_reinforce.text = "+" + equipment.EquipProp.reinforceLv.ToString ();
				}
                else
                {
					_reinforce.text = string.Empty;
				}
			}
            if (_freeze != null)
            { 
                _freeze.SetActive(IvtrItem.Frozen);
            }
            
            if (_levelSp != null)
            {
                uint pathId = IvtrItem.GetLevelPathId();
                // A path id of 0 hides the level sprite.
                if (pathId != 0)
                {
                    UEUITools.SetSpriteName(_levelSp, UIUtility.GetSpNameById(pathId), UEUITools.SpriteSetType.None);
                    _levelSp.gameObject.SetActive(true);
                }
                else
                {
                    _levelSp.gameObject.SetActive(false);
                }
            }
			// Runs last so that the tags ShowItem(true) turned on are set back to their real
			// state.
			reFreshFlag();
        }
        else
        {
            ShowItem(false);
            mOrangeWanted = false;
            mPurpleWanted = false;

            if (mOrangeEffect != null)
            {
                mOrangeEffect.Destory();
                mOrangeEffect = null;
            }
            if (mPurpleEffect != null)
            {
                mPurpleEffect.Destory();
                mPurpleEffect = null;
            }
        }        
    }

    /// <summary>
    /// Clears the pending flag. The effect is kept only if purple is still wanted and none is held;
    /// otherwise it is destroyed so no extra instance stays attached to EffectRoot.
    /// </summary>
    void AddPurpleEffectCallBack(UIEffect effect)
    {
        // A blocked effect calls back twice with the same object (UEGlobal.AddUIEffect).
        if (effect != null && effect == mPurpleEffect)
        {
            return;
        }
        mPurpleLoading = false;
        if (mPurpleWanted && mPurpleEffect == null)
        {
            mPurpleEffect = effect;
        }
        else if (effect != null)
        {
            effect.Destory();
        }
    }

    /// <summary>
    /// Same rules as the purple callback, applied to the orange effect.
    /// </summary>
    void AddOrangeEffectCallBack(UIEffect effect)
    {
        if (effect != null && effect == mOrangeEffect)
        {
            return;
        }
        mOrangeLoading = false;
        if (mOrangeWanted && mOrangeEffect == null)
        {
            mOrangeEffect = effect;
        }
        else if (effect != null)
        {
            effect.Destory();
        }
    }

    /// <summary>
    /// Does nothing before Start has cached the node, or when EffectRoot has none.
    /// </summary>
    void ResetEffectDepth()
    {
        if (mEffectNode != null)
        {
            mEffectNode.ResetRenderQueue(false);
        }
    }

    void SetItemCount(int count)
    {
        if (_countLabel != null)
        {
            // according to the UI design, itemCount showed to be only more
            // than 1 . Sameone wanted to change it，Need to strict comply the design。
            if (count > 1)
            {
                _countLabel.gameObject.SetActive(true);
                _countLabel.text = count.ToString();
            }
            else if (ActiveCountLabelIfOne)
            {
                _countLabel.gameObject.SetActive(false);
            }
            else
            {
                _countLabel.text = string.Empty;
            }
        }
    }
}
