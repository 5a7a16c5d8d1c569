/*
 * Drives a panel for upgrading a mount's equipment slots, with a left list of mounts, a three-cell
 * grid of the chosen mount's slots and a detail panel for the chosen slot. OnInit takes the host
 * mount, mount manager and seal manager from UEGlobal, wires the buttons and fills the left list.
 * Picking a mount sets mCurSelMountID and rebuilds the slot grid, and picking a slot sets mSlot
 * and fills the detail panel through RefreshSelectSlotUpgradeInfo. That method reads the slot's
 * cultivate level and upgrade config, shows the bonuses and calls SetUpgradeItem, which shows
 * material counts and sets upGradeBtnstate for RefreshUpgradeBtn and the upgrade button. The
 * upgrade button only sends a request, and the server's reply comes back through OnSlotUpgradeMsg,
 * which refreshes the views.
 */
using UnityEngine;
using System;
using GCGame.Table;
using GCGame;
using GCGame.UI;
using GCGame.Network;


public class DlgMountSealUpgrade : DlgPanel
{
    /// <summary>
    /// Result of a slot upgrade reply, passed in to OnSlotUpgradeMsg. Count comes after the real
    /// results, so its value is their number, 3.
    /// </summary>
    public enum SlotUpgradeResult
    {
        NoChange = 0,
        LevelUp,
        QualityUp,

        Count,
    }

    /// <summary>
    /// What the upgrade button should do. SetUpgradeItem sets it, and so does the full-level branch
    /// of RefreshSelectSlotUpgradeInfo. RefreshUpgradeBtn and OnUpgradeBtnCallBack read it.
    /// </summary>
    private enum UpGradeState
    {
        Unknown = 0,
        CanUpdate,
        NotEnough,
        Full,
    }

    /// <summary>
    /// Stays at its last value until a refresh assigns it again; RefreshSelectSlotToEmpty does not
    /// reset it.
    /// </summary>
    private UpGradeState upGradeBtnstate = UpGradeState.Unknown;

    public DlgScrollView LeftScrollView = null;
    public DlgGridView MountEquipSlotGridView = null;
    public UILabel TitleLabel = null;

    public GameObject Attribute_Node = null;
    public DlgMountEquipSlotItem SelectSlotItem = null;
    public UILabel MountSealAddOn1_Label = null;
    public UILabel MountSealAddOn2_Label = null;
    public UILabel MountSealAddOn3_Label = null;
    public UILabel MountSealAddon4_Label = null;
    public GameObject FullLevel_Node = null;
    public DlgButton MountSealUpgrade_Btn = null;
    public DlgButton MountSealSelect_Btn = null;

    public DlgButton MountSealUpgradeItem_Btn = null;
    public UISprite MountSealUpgradeItem_Sprite = null;
    public UILabel MountSealUpgradeItemNum_Label = null;
    public DlgButton MountSealUpgradeItem2_Btn = null;
    public UISprite MountSealUpgradeItem2_Sprite = null;
    public UILabel MountSealUpgradeItemNum2_Label = null;
    public DlgButton MountSealUpgradeItem1Ico_Btn = null;
    public DlgButton MountSealUpgradeItem2Ico_Btn = null;
    public GameObject UpgradeEffect_Node = null;

    /// <summary>
    /// Level indicators. RefreshSlotLevel switches on as many of these, counted from the start, as
    /// the slot has reached levels, and the same rule applies to ActiveEffects with the active
    /// level.
    /// </summary>
    public GameObject[] UpgradeEffects = null;
    public GameObject[] ActiveEffects = null;
    public Transform EffectNode = null;

    /// <summary>
    /// Handed unchanged to UEGlobal.AddUIEffect together with EffectNode when a quality rise is
    /// played.
    /// </summary>
    public string UpgradeEffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";

    /// <summary>
    /// Current selection, shared by every refresh and callback. mCurSelMountID is set from the left
    /// list, and mSlot is set from the slot grid, where it is an index from 0 to 2.
    /// </summary>
    int mCurSelMountID = 0;
    int mSlot = 0;

    /// <summary>
    /// Cached in OnInit. Most handlers return early while any of the three is null.
    /// </summary>
    UEHostMount mMount = null;
    UEMountMan mountMan=null;
    UEMountSealMan sealMan = null;

    public override void OnInit()
    {
        base.OnInit();
        // If any manager is missing the method returns before wiring callbacks or filling the
        // list, which leaves the dialog without content.
        mMount = UEGlobal.GetHostMount();
        mountMan = UEGlobal.GetMountMan();
        sealMan = UEGlobal.GetMountSealMan();

        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }

        RefreshSelectSlotToEmpty();
        if (TitleLabel != null)
        {
            TitleLabel.text = null;
        }
        // The data must be refreshed and sorted before the list is built, because
        // OnCreateScrollCell reads mountMan.cellData by the list index.
        mountMan.DataRefresh();
        mountMan.SortCellDataForSeal();

        // The list is sized from the host mount's ID count, while its cells read cellData, so the
        // two counts are expected to agree.
        int count = mMount.GetAllMountIDs().Count;
        int first = sealMan.GetFirstCanDo();
        if (MountSealUpgrade_Btn != null)
        {
            MountSealUpgrade_Btn.SetOnClickCallback(OnUpgradeBtnCallBack);
        }
        if (MountSealSelect_Btn != null)
        {
            MountSealSelect_Btn.SetOnClickCallback(OnSelectBtnCallBack);
        }
        if (MountSealUpgradeItem_Btn != null)
        {
            MountSealUpgradeItem_Btn.SetOnClickCallback(OnUpgradeItemBtnCallBack);
        }
        if (MountSealUpgradeItem2_Btn != null)
        {
            MountSealUpgradeItem2_Btn.SetOnClickCallback(OnUpgradeItem2BtnCallBack);
        }
        if (MountSealUpgradeItem1Ico_Btn != null)
        {
            MountSealUpgradeItem1Ico_Btn.SetOnClickCallback(OnUpgradeItem1IcoBtnCallBack);
        }
        if (MountSealUpgradeItem2Ico_Btn != null)
        {
            MountSealUpgradeItem2Ico_Btn.SetOnClickCallback(OnUpgradeItem2IcoBtnCallBack);
        }

        if (LeftScrollView != null)
        {
            LeftScrollView.Init(count, OnCreateScrollCell, OnSelectCell);
            LeftScrollView.UpdateView(first);
        }
    }

    /// <summary>
    /// Applies the server's answer to an upgrade request. A reply is ignored unless it names the
    /// mount and slot selected now, so a late reply after the user picked something else cannot
    /// redraw the wrong slot.
    /// </summary>
    public void OnSlotUpgradeMsg( SlotUpgradeResult result, UEGSS2CMountEquipSlotCultivateRe cmd, bool showNotify = true)
    {
        if (cmd != null
            && cmd.mountId == mCurSelMountID
            && cmd.slot == mSlot)
        {
            switch (result)
            {
                case SlotUpgradeResult.LevelUp:
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_SUCCESS"), DlgTipMan.MessageType.ERROR);
                        // A level-up only changes the detail panel, so only the panel is redrawn.
                        RefreshSelectSlotUpgradeInfo();
                    }
                    break;
                case SlotUpgradeResult.QualityUp:
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_UPGRADE_SUCCESS2"), DlgTipMan.MessageType.ERROR);
                        // A quality rise also changes what the list cell and slot cell show, so
                        // these are rebuilt before the effect plays.
                        RefreshWhenQualityUp();
                        PlayMountEquipEffect();
                    }
                    break;
                case SlotUpgradeResult.NoChange:
                    break;
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Redraws the panel each time the dialog is shown, so material counts follow any change to
        // the pack made while it was hidden.
        RefreshSelectSlotUpgradeInfo();
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgMountSealUpgradeCell cell = item as DlgMountSealUpgradeCell;
        if (cell != null
            && mountMan != null)
        {
            // The index goes straight into cellData with no bounds check, so the count given to
            // LeftScrollView.Init must not exceed cellData's length.
            cell.Init(index, mountMan.cellData[index]);
        }
    }
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        if (mMount == null || sealMan == null || mountMan==null)
        {
            return;
        }

        // Out-of-range indexes are ignored, and the current selection and slot grid then stay as
        // they were.
        if (index >= 0 && mountMan.cellData != null && index < mountMan.cellData.Count)
        {
            mCurSelMountID = mountMan.cellData[index].mountID;
            RefreshMountEquipSlot();
        }
    }
    /// <summary>
    /// Fills one of the three slot cells from the selected mount. The cell gets the slot's quality
    /// and, when the unlock info has an entry for that slot, its equipped gem ID. Otherwise the gem
    /// ID is 0.
    /// </summary>
    public void OnCreateMountEquipSlotCell(DlgGridCell item, int index)
    {
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }

        DlgMountEquipSlotItem view = (item as Component).GetComponent<DlgMountEquipSlotItem>();
        // The quality list must have an entry for this index. If not, the cell is left as it was
        // and no gem is set either.
        if (view != null
            && mMount.GetMountEquipSlotQuilty(mCurSelMountID) != null
            && mMount.GetMountEquipSlotQuilty(mCurSelMountID).Count > index)
        {
            view.Init(index, (int)mMount.GetMountEquipSlotQuilty(mCurSelMountID)[index]);
            UEHostMount.MountInfo.UnLockMount unlockedInfo = mMount.GetUnlockMountInfo(mCurSelMountID);
            if (unlockedInfo != null
                && unlockedInfo.MountEquipId != null
                && unlockedInfo.MountEquipId.Length > index)
            {
                view.SetGemId((uint)unlockedInfo.MountEquipId[index]);
            }
            else
            {
                view.SetGemId(0);
            }
        }
    }
    /// <summary>
    /// mSlot is stored first because both refresh paths read it.
    /// </summary>
    public void OnSelectMountEquipSlotCell(DlgGridCell item, int index)
    {
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }

        mSlot = index;
        // If this check on the mount fails, the detail panel is cleared rather than filled for the
        // slot.
        if (mountMan.CanEquipInMountAboutSlot(mCurSelMountID, true))
        {
            RefreshSelectSlotUpgradeInfo();
        }
        else
        {
            RefreshSelectSlotToEmpty();
        }

    }

    /// <summary>
    /// A long press shows the hover for the item in that slot. An item ID of 0 or less means
    /// nothing is shown.
    /// </summary>
    public void OnLongSelectMountEquipSlotCell(DlgGridCell item, int index)
    {
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }

        int itemId = mMount.GetMountEquipIdBySlotPos(mCurSelMountID, index);
        if (itemId>0)
        {
            UIUtility.ShowIvtrItemHover((uint)itemId, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// Rebuilds the slot grid for mCurSelMountID and clears the detail panel, so no slot detail
    /// shows until a slot is picked again. mSlot itself keeps its old value.
    /// </summary>
    public void RefreshMountEquipSlot()
    {
        if(TitleLabel !=null 
            &&mMount !=null)
        {
            TitleLabel.text = mMount.GetCellName(mCurSelMountID);
        }

        if (MountEquipSlotGridView != null)
        {
            // Clear comes before Init so cells from the previous mount are not reused with stale
            // content. The grid always has exactly three cells.
            MountEquipSlotGridView.Clear();
            MountEquipSlotGridView.Init(3,OnCreateMountEquipSlotCell, OnSelectMountEquipSlotCell);
            MountEquipSlotGridView.SetOnLongPressCallback(OnLongSelectMountEquipSlotCell);
            MountEquipSlotGridView.UpdateView();

            RefreshSelectSlotToEmpty();
        }
    }

    /// <summary>
    /// Fills the detail panel for mCurSelMountID and mSlot. The slot's cultivate level is read from
    /// the unlock info and clamped to the slot config's cultivate_size, and the labels then show
    /// the active bonus, current bonus, next bonus and the quality needed. SetUpgradeItem shows the
    /// materials for the next step, and RefreshSlotLevel and RefreshUpgradeBtn finish the view. Any
    /// missing unlock info, slot index, mount config or slot config clears the panel instead.
    /// </summary>
    public void RefreshSelectSlotUpgradeInfo()
    {
        bool hasItem = false;
        DATA_TYPE dt;
        UEHostMount.MountInfo.UnLockMount unlockInfo = mMount.GetUnlockMountInfo(mCurSelMountID);
        MOUNT_EQUIP_ESSENCE mountEqEss = null;
        if (unlockInfo != null
            && unlockInfo.MountEquipId != null)
        {
            // mSlot is checked against MountEquipId only, and quality and cultivate_num are then
            // indexed with the same slot, so all three arrays are taken to have the same length.
            if(mSlot>=0 && mSlot<unlockInfo.MountEquipId.Length)
            {
                SelectSlotItem.Init(0,unlockInfo.quality[mSlot]);
                SelectSlotItem.SetGemId((uint)unlockInfo.MountEquipId[mSlot]);

                mountEqEss = UEGlobal.GetDataMan().GetData((uint)unlockInfo.MountEquipId[mSlot], ID_SPACE.ID_SPACE_ESSENCE, out dt) as MOUNT_EQUIP_ESSENCE;
                // hasItem is true only when the equipped ID resolves to a MOUNT_EQUIP_ESSENCE. It
                // decides whether an active bonus can be shown.
                if (mountEqEss != null)
                {
                    hasItem = true;
                }
            }
            else
            {
                RefreshSelectSlotToEmpty();
                return;
            }
        }
        else
        {
            RefreshSelectSlotToEmpty();
            return;
        }

        // Every widget written below must be present, or the method stops with the panel partly
        // updated.
        if (MountSealAddOn1_Label == null
            || MountSealAddOn2_Label == null
            || MountSealAddOn3_Label == null
            || MountSealAddon4_Label == null
            || MountSealUpgradeItem_Sprite == null
            || MountSealUpgradeItemNum_Label == null
            || MountSealUpgrade_Btn == null
            || MountSealUpgradeItem_Btn == null
            || MountSealUpgradeItem2_Btn == null
            || MountSealUpgradeItem2_Sprite == null
            || MountSealUpgradeItemNum2_Label == null)
        {
            return;
        }

        // The mount config is looked up by the unlock info's MountID, and its slot entry gives the
        // ID of the slot's upgrade config.
        MOUNT_CONFIG mountConfig = UEGlobal.GetDataMan().GetData((uint)unlockInfo.MountID, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_CONFIG;
        if (mountConfig == null)
        {
            BelraVex.UELogMan.LogError("cannot find the Mount Template with Tid:" + unlockInfo.MountID);
            RefreshSelectSlotToEmpty();
            return;
        }
        MOUNT_EQUIP_SLOT_UPGRADE_CONFIG mountSlotConfig = null;
        if (mountConfig != null
            && mountConfig.mount_slot != null
            && mountConfig.mount_slot.Length > mSlot)
        {
            mountSlotConfig = UEGlobal.GetDataMan().GetData((uint)mountConfig.mount_slot[mSlot].upgrade_cfg_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_EQUIP_SLOT_UPGRADE_CONFIG; ;
        }

        if(mountSlotConfig !=null)
        {
            if (Attribute_Node != null)
            { 
                Attribute_Node.SetActive(true);
            }

           
            // Clamps the level to the range 0 to cultivate_size. For example, a stored 7 with
            // cultivate_size 5 becomes 5 and shows as full.
            int level=unlockInfo.cultivate_num[mSlot];
            if(level<0  )
            {
                level = 0;
            }
            if (level >= mountSlotConfig.cultivate_size)
            {
                level = mountSlotConfig.cultivate_size;
            }
            int activeLevel = 0;

            // At level 0 no step is reached. The next bonus is that of info[0], and the materials
            // shown are those for step 0.
            if (level<=0)
            {
                activeLevel = 0;
                MountSealAddOn1_Label.text = UEGlobal.GetString("MOUNT_SEAL_PLEASE_LEVELUP2");
                MountSealAddon4_Label.text = UEGlobal.GetString("MOUNT_SEAL_PLEASE_LEVELUP3");
                MountSealAddOn2_Label.text = UEGlobal.GetString("MOUNT_SEAL_PLEASE_LEVELUP");
                MountSealAddOn3_Label.text = string.Format(UEGlobal.GetString("MOUNT_SLOT_ADDON"), mountSlotConfig.info[0].percent);
                SetUpgradeItem(mountSlotConfig, 0);
            }
            else
            {
                // level counts reached steps, so info[level-1] is the last reached step. lastlevel
                // is that step's position in info, and it is used as an index. For example, level 2
                // gives lastlevelIndex 1 and lastlevel 1.
                int lastlevelIndex = level - 1;
                int lastlevel = lastlevelIndex;
                int activeLevelIndex = lastlevel;
                // Full exactly when level equals cultivate_size. With cultivate_size 5, level 5
                // gives 6, which is greater than 5, so the slot is full, while level 4 gives 5 and
                // the panel shows info[4] as the next step.
                int nextlevelIndex = level + 1;

                // The active step is the highest reached step whose required level the equipped
                // item meets, searched downward. For example, with an item level of 7,
                // info[2].level 9 and info[1].level 6, the index becomes 1 and activeLevel becomes
                // 2. If no step matches, the index keeps its start value lastlevel.
                if (hasItem)
                {
                    int nowQuality = mountEqEss.level;
                    for (int i = lastlevelIndex; i >= 0; --i)
                    {
                        int inCF = mountSlotConfig.info[i].level;
                        if (nowQuality >= inCF)
                        {
                            activeLevelIndex = i;
                            break;
                        }
                    }
                    activeLevel = activeLevelIndex + 1;
                    MountSealAddOn1_Label.text = string.Format(UEGlobal.GetString("MOUNT_SLOT_ADDON"), mountSlotConfig.info[activeLevelIndex].percent);
                }
                else
                {
                    activeLevel = 0;
                    MountSealAddOn1_Label.text = UEGlobal.GetString("MOUNT_SEAL_PLEASE_EQUIP");
                }

                MountSealAddOn2_Label.text = string.Format(UEGlobal.GetString("MOUNT_SLOT_ADDON"), mountSlotConfig.info[lastlevel].percent);
                if (nextlevelIndex>mountSlotConfig.cultivate_size)
                {
                    MountSealAddOn3_Label.text = UEGlobal.GetString("MOUNT_SEAL_FULLLEVEL");
                    // Full is set here and not in SetUpgradeItem, so both material widgets are
                    // cleared here as well.
                    upGradeBtnstate = UpGradeState.Full;
                    MountSealUpgradeItem_Btn.Hide();
                    MountSealUpgradeItemNum_Label.text = null;
                    MountSealUpgradeItem_Sprite.spriteName = null;
                    MountSealUpgradeItem2_Btn.Hide();
                    MountSealUpgradeItemNum2_Label.text = null;
                    MountSealUpgradeItem2_Sprite.spriteName = null;
                }
                else
                {
                    MountSealAddOn3_Label.text = string.Format(UEGlobal.GetString("MOUNT_SLOT_ADDON"), mountSlotConfig.info[lastlevelIndex + 1].percent);
                    // lastlevelIndex + 1 equals level, the same index the quick-buy and hover
                    // callbacks use with info.
                    SetUpgradeItem(mountSlotConfig, lastlevelIndex + 1);
                }

                // Shows the quality level required by the last reached step.
                if (lastlevelIndex < mountSlotConfig.info.Length)
                {
                    int curQuality = mountSlotConfig.info[lastlevelIndex].level;
                    MountSealAddon4_Label.text = string.Format(UEGlobal.GetString("MOUNT_SEAL_LEVEL"), curQuality);
                }
                else
                {
                    MountSealAddon4_Label.text = null;
                }
            }

            // Runs after SetUpgradeItem or the Full branch, so the button reflects the state set
            // just before.
            RefreshSlotLevel(level, activeLevel);
            RefreshUpgradeBtn();
        }
        else
        {
            RefreshSelectSlotToEmpty();
            BelraVex.UELogMan.LogError("Cannot Find the MountSlot Template from the Mount Template. The Mount Template has a Name: "
                                                                            + mountConfig.name +". Slot index:"+mSlot+". mount slot ID: "+ mountConfig.mount_slot[mSlot].upgrade_cfg_id);
            return;
        }
    }

    /// <summary>
    /// Shows the materials for upgrade step Index and sets upGradeBtnstate. Each of the two
    /// materials, id and id2, counts only if its template resolves to a MINION_MATERIAL_ESSENCE,
    /// which gives four cases. A shown material's label reads have/need, for example 3/5, and a
    /// material that is short gets its quick-buy button only when IsCanFastBuy allows it.
    /// </summary>
    void SetUpgradeItem(MOUNT_EQUIP_SLOT_UPGRADE_CONFIG config,int Index)
    {
        // An Index at or past cultivate_size, or a missing config or step list, hides every
        // material widget and the upgrade button. upGradeBtnstate is not changed in this branch.
        if (config == null || ( config != null && config.info == null)
            ||( config != null &&config.info!=null && config.cultivate_size <= Index))
        {
            MountSealUpgradeItem_Sprite.spriteName = null;
            MountSealUpgradeItemNum_Label.text = null;
            MountSealUpgradeItem_Btn.Hide();

            MountSealUpgradeItem2_Sprite.spriteName = null;
            MountSealUpgradeItemNum2_Label.text = null;
            MountSealUpgradeItem2_Btn.Hide();
            MountSealUpgrade_Btn.Hide();
        }
        else
        {
            int itemTpl = 0;
            int itemTpl2 = 0;
            itemTpl = config.info[Index].id;
            itemTpl2 = config.info[Index].id2;
            DATA_TYPE dt;
            MINION_MATERIAL_ESSENCE equipEss = UEGlobal.GetDataMan().GetData((uint)config.info[Index].id, ID_SPACE.ID_SPACE_ESSENCE, out dt) as MINION_MATERIAL_ESSENCE;
            MINION_MATERIAL_ESSENCE equipEss2 = UEGlobal.GetDataMan().GetData((uint)config.info[Index].id2, ID_SPACE.ID_SPACE_ESSENCE, out dt) as MINION_MATERIAL_ESSENCE;

            bool hasItem = equipEss == null?false:true;
            bool hasItem2 = equipEss2 == null ? false : true;
            int num = 0;
            int num2 = 0;
            int needNum = config.info[Index].num;
            int needNum2 = config.info[Index].num2;

            // With no valid material at all the step needs nothing, so the upgrade is allowed.
            if (hasItem == false && hasItem2==false)
            {
                upGradeBtnstate = UpGradeState.CanUpdate;
                MountSealUpgradeItem_Sprite.spriteName = null;
                MountSealUpgradeItemNum_Label.text = null;
                MountSealUpgradeItem_Btn.Hide();

                MountSealUpgradeItem2_Sprite.spriteName = null;
                MountSealUpgradeItemNum2_Label.text = null;
                MountSealUpgradeItem2_Btn.Hide();

            }
            else if (hasItem == true && hasItem2 == true)
            {
                num = UEGlobal.GetHostPackSet().GetItemNum((uint)config.info[Index].id, true);
                num2 = UEGlobal.GetHostPackSet().GetItemNum((uint)config.info[Index].id2, true);

                UEUITools.SetSpriteName(MountSealUpgradeItem_Sprite, UIUtility.GetIconName(equipEss.item_prop.icon_path), UEUITools.SpriteSetType.None);
                UEUITools.SetSpriteName(MountSealUpgradeItem2_Sprite, UIUtility.GetIconName(equipEss2.item_prop.icon_path), UEUITools.SpriteSetType.None);
                MountSealUpgradeItemNum_Label.text = num.ToString() + "/" + needNum.ToString();
                MountSealUpgradeItemNum2_Label.text = num2.ToString() + "/" + needNum2.ToString();
                // Both materials must be sufficient. When either one is short the state is
                // NotEnough, and each short material decides its own quick-buy button.
                if (num >= needNum && num2 >= needNum2)
                {
                    upGradeBtnstate = UpGradeState.CanUpdate;
                    MountSealUpgradeItem_Btn.Hide();
                    MountSealUpgradeItem2_Btn.Hide();
                }
                else
                {
                    upGradeBtnstate = UpGradeState.NotEnough;
                    if (num < needNum&&IsCanFastBuy(itemTpl))
                    {
                        MountSealUpgradeItem_Btn.Show();
                    }
                    else
                    {
                        MountSealUpgradeItem_Btn.Hide();
                    }

                    if (num2 < needNum2&&IsCanFastBuy(itemTpl2))
                    {
                        MountSealUpgradeItem2_Btn.Show();
                    }
                    else
                    {
                        MountSealUpgradeItem2_Btn.Hide();
                    }
                }
            }
            else if (hasItem == true && hasItem2 == false)
            {
                num = UEGlobal.GetHostPackSet().GetItemNum((uint)config.info[Index].id, true);
                UEUITools.SetSpriteName(MountSealUpgradeItem_Sprite, UIUtility.GetIconName(equipEss.item_prop.icon_path), UEUITools.SpriteSetType.None);
                MountSealUpgradeItemNum_Label.text = num.ToString() + "/" + needNum.ToString();
                if (num >= needNum)
                {
                    upGradeBtnstate = UpGradeState.CanUpdate;
                    MountSealUpgradeItem_Btn.Hide();
                }
                else
                {
                    upGradeBtnstate = UpGradeState.NotEnough;
                    if (IsCanFastBuy(itemTpl))
                    {
                        MountSealUpgradeItem_Btn.Show();
                    }
                    else
                    {
                        MountSealUpgradeItem_Btn.Hide();
                    }
                }

                MountSealUpgradeItem2_Sprite.spriteName = null;
                MountSealUpgradeItemNum2_Label.text = null;
                MountSealUpgradeItem2_Btn.Hide();
            }
            else if (hasItem == false && hasItem2 == true)
            {
                num2 = UEGlobal.GetHostPackSet().GetItemNum((uint)config.info[Index].id2, true);
                UEUITools.SetSpriteName(MountSealUpgradeItem2_Sprite, UIUtility.GetIconName(equipEss2.item_prop.icon_path), UEUITools.SpriteSetType.None);
                MountSealUpgradeItemNum2_Label.text = num2.ToString() + "/" + needNum2.ToString();
                if (num2 >= needNum2)
                {
                    MountSealUpgradeItem2_Btn.Hide();
                    upGradeBtnstate = UpGradeState.CanUpdate;
                }
                else
                {
                    upGradeBtnstate = UpGradeState.NotEnough;
                    if (IsCanFastBuy(itemTpl2))
                    {
                        MountSealUpgradeItem2_Btn.Show();
                    }
                    else
                    {
                        MountSealUpgradeItem2_Btn.Hide();
                    }
                }

                MountSealUpgradeItem_Sprite.spriteName = null;
                MountSealUpgradeItemNum_Label.text = null;
                MountSealUpgradeItem_Btn.Hide();
            }
        }
    }

    /// <summary>
    /// Turns upGradeBtnstate into widget visibility. Full shows the full-level marker in place of
    /// the button, CanUpdate and NotEnough both show the button, and Unknown hides both.
    /// </summary>
    void RefreshUpgradeBtn()
    {
        if(MountSealUpgrade_Btn==null 
            ||FullLevel_Node==null)
        {
            return;
        }

        switch( upGradeBtnstate)
        {
            case UpGradeState.Full:
                {
                    MountSealUpgrade_Btn.Hide();
                    FullLevel_Node.SetActive(true);
                }
                break;
            case UpGradeState.CanUpdate:
            // NotEnough keeps the button visible so a click can show the shortage notice in
            // OnUpgradeBtnCallBack.
            case UpGradeState.NotEnough:
                {
                    FullLevel_Node.SetActive(false);
                    MountSealUpgrade_Btn.Show();
                }
                break;
            case UpGradeState.Unknown:
            default:
                {
                    FullLevel_Node.SetActive(false);
                    MountSealUpgrade_Btn.Hide();
                }
                break;
        }
    }

    /// <summary>
    /// Clears the detail panel: it hides the attribute node, clears the labels and material
    /// widgets, hides the buttons, resets the slot preview and turns off all level effects. It
    /// returns early, after hiding the attribute node, if one of the checked widgets is missing.
    /// </summary>
    void RefreshSelectSlotToEmpty()
    {
        if (Attribute_Node != null)
        {
            Attribute_Node.SetActive(false);
        }

        if (MountSealAddOn1_Label == null
            || MountSealAddOn2_Label == null
            || MountSealAddOn3_Label == null
            || MountSealAddon4_Label == null
            || MountSealUpgradeItem_Sprite == null
            || MountSealUpgradeItemNum_Label == null
            || MountSealUpgrade_Btn == null
            || MountSealUpgradeItem_Btn == null)
        {
            return;
        }
        MountSealAddOn1_Label.text = null;
        MountSealAddOn2_Label.text = null;
        MountSealAddOn3_Label.text = null;
        MountSealAddon4_Label.text = null;
        MountSealUpgradeItem_Sprite.spriteName = null;
        MountSealUpgradeItemNum_Label.text = null;
        MountSealUpgradeItem_Btn.Hide();
        MountSealUpgradeItem2_Sprite.spriteName = null;
        MountSealUpgradeItemNum2_Label.text = null;
        MountSealUpgradeItem2_Btn.Hide();
        MountSealUpgrade_Btn.Hide();

        SelectSlotItem.Init(0, 0);
        SelectSlotItem.SetGemId(0);

        RefreshSlotLevel(0, 0);
    }
    /// <summary>
    /// Turns on the first level entries of UpgradeEffects and the first activeLevel entries of
    /// ActiveEffects and turns off the rest. Values of 0 or less turn all off, and values at or
    /// above the array length turn all on. For example, level 2 with five effects turns on indexes
    /// 0 and 1 and turns off 2 to 4. Null entries are skipped.
    /// </summary>
    void RefreshSlotLevel(int level, int activeLevel)
    {
        if(UpgradeEffects==null
            || ActiveEffects==null)
        {
            return;
        }

        if(level<=0)
        {
            for(int i=0;i<UpgradeEffects.Length;i++)
            {
                if (UpgradeEffects[i] != null)
                {
                    UpgradeEffects[i].SetActive(false);
                }
            }
        }
        else if(level >= UpgradeEffects.Length)
        {
            for (int i = 0; i < UpgradeEffects.Length; i++)
            {
                if (UpgradeEffects[i] != null)
                {
                    UpgradeEffects[i].SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < UpgradeEffects.Length; i++)
            {
                if (i < level)
                {
                    if (UpgradeEffects[i] != null)
                    {
                        UpgradeEffects[i].SetActive(true);
                    }
                }
                else
                {
                    if (UpgradeEffects[i] != null)
                    {
                        UpgradeEffects[i].SetActive(false);
                    }
                }
            }
        }

        if (activeLevel <= 0)
        {
            for (int i = 0; i < ActiveEffects.Length; i++)
            {
                if (ActiveEffects[i] != null)
                {
                    ActiveEffects[i].SetActive(false);
                }
            }
        }
        else if (activeLevel >= ActiveEffects.Length)
        {
            for (int i = 0; i < ActiveEffects.Length; i++)
            {
                if(ActiveEffects[i]!=null)
                {
                    ActiveEffects[i].SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < ActiveEffects.Length; i++)
            {
                if (i < activeLevel)
                {
                    if (ActiveEffects[i] != null)
                    {
                        ActiveEffects[i].SetActive(true);
                    }
                }
                else
                {
                    if (ActiveEffects[i] != null)
                    {
                        ActiveEffects[i].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// After a quality rise, re-initialises the left list cell for the current mount, then rebuilds
    /// the selected slot's cell in place through OnCreateMountEquipSlotCell and redraws the detail
    /// panel. All of this runs only when the mount's cell is found and is a
    /// DlgMountSealUpgradeCell.
    /// </summary>
    private void RefreshWhenQualityUp()
    {
        UEHostMount.MountInfo.UnLockMount unlockInfo = mMount.GetUnlockMountInfo(mCurSelMountID);
        if (LeftScrollView != null)
        {
            int cellIndex = -1;
            if(mountMan !=null)
            {
                // A result of -1, or an index past the list's cell count, skips the whole refresh.
                cellIndex = mountMan.GetCellIndexByMountId(mCurSelMountID) ;
                if (cellIndex>=0
                    && cellIndex<LeftScrollView.GetCellCount())
                {
                    DlgGridCell mountSealUpgradeCell = LeftScrollView.GetCell(cellIndex);
                    DlgMountSealUpgradeCell showCell = mountSealUpgradeCell as DlgMountSealUpgradeCell;
                    if(showCell!=null)
                    {
                        showCell.Init(cellIndex, mountMan.cellData[cellIndex]);
                        if (MountEquipSlotGridView != null
                            && mSlot >= 0
                            && mSlot < MountEquipSlotGridView.GetCellCount())
                        {
                            DlgGridCell item = MountEquipSlotGridView.GetCell(mSlot);
                            if (item != null)
                            {
                                OnCreateMountEquipSlotCell(item, mSlot);
                                RefreshSelectSlotUpgradeInfo();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A material can be quick-bought only when the price config gives it a price above 0. A
    /// missing price config leaves the price at -1, which gives false.
    /// </summary>
    private bool IsCanFastBuy(int itemId)
    {
        UEItemPriceConf itemPriceConf = UEGlobal.GetItemPriceConf();
        int itemPrice = -1;
        if (itemPriceConf != null)
        {
            itemPrice = itemPriceConf.GetPrice(itemId);
        }

        bool retValue = false;
        if (itemPrice > 0)
        {
            retValue = true;
        }

        return retValue;
    }

    /// <summary>
    /// Only CanUpdate sends anything. It sends the upgrade request for the selected mount and slot,
    /// and the view changes only when the reply arrives in OnSlotUpgradeMsg. Full and NotEnough
    /// only show a notice.
    /// </summary>
    void OnUpgradeBtnCallBack()
    {
        switch( upGradeBtnstate)
        {
            case UpGradeState.Full:
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_SEAL_FULL_LEVEL"), DlgTipMan.MessageType.ERROR);
                }
                break;
            case UpGradeState.CanUpdate:
                {
                    UEC2SCmd.MountEquipSlotUpgrade(mCurSelMountID, mSlot);
                }
                break;
            case UpGradeState.NotEnough:
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_SEAL_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
                }
                break;
            case UpGradeState.Unknown:
            default:
                break;
        }
    }

    /// <summary>
    /// Switches the second page to its crest tab, then asks DlgMountSeal to select the same mount
    /// and slot, so the user carries on with the current selection.
    /// </summary>
    void OnSelectBtnCallBack()
    {
        DlgMountSecondPage dmsp = UIManager.Instance.GetDialog<DlgMountSecondPage>();
        if (dmsp != null)
        {
            dmsp.TabSelect((int)DlgMountSecondPage.TabType.MOUNTCREST);
        }

        DlgMountSeal mountSealDialog = UIManager.Instance.GetDialog<DlgMountSeal>();
        int index=UEGlobal.GetMountMan().GetCellIndexByMountId(mCurSelMountID);
        if(mountSealDialog!=null)
        {
            mountSealDialog.SelectSlot(mCurSelMountID, mSlot);
        }
    }
    /// <summary>
    /// Opens the purchase dialog for the first material of the next step, info[level], which is the
    /// same step SetUpgradeItem shows. Nothing opens when the slot is missing, either config is
    /// missing, or the level is outside 0 to cultivate_size - 1, which includes a full slot.
    /// </summary>
    void OnUpgradeItemBtnCallBack()
    {
        UEHostMount.MountInfo.UnLockMount unlockInfo = mMount.GetUnlockMountInfo(mCurSelMountID);
        if(unlockInfo==null
            || unlockInfo.MountEquipId==null
            || unlockInfo.MountEquipId.Length<=mSlot)
        {
            return;
        }

        DATA_TYPE dt;
        // This looks the mount config up by mCurSelMountID, whereas RefreshSelectSlotUpgradeInfo
        // uses the unlock info's MountID.
        MOUNT_CONFIG mountConfig = UEGlobal.GetDataMan().GetData((uint)mCurSelMountID, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_CONFIG;
        MOUNT_EQUIP_SLOT_UPGRADE_CONFIG mountSlotConfig = null;
        if (mountConfig==null)
        {
            return;
        }
        if (mountConfig != null
            && mountConfig.mount_slot != null
            && mountConfig.mount_slot.Length > mSlot)
        {
            mountSlotConfig = UEGlobal.GetDataMan().GetData((uint)mountConfig.mount_slot[mSlot].upgrade_cfg_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_EQUIP_SLOT_UPGRADE_CONFIG; ;
        }
        if(mountSlotConfig==null)
        {
            return;
        }
        int level = unlockInfo.cultivate_num[mSlot];
        if (level >= 0 && level < mountSlotConfig.cultivate_size)
        {
            DlgGeneralItemBuy buy = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
            if(buy!=null)
            {
                buy.InitData((uint)mountSlotConfig.info[level].id);
            }
        }
    }

    /// <summary>
    /// Same as OnUpgradeItemBtnCallBack, but opens the purchase dialog for the second material,
    /// id2.
    /// </summary>
    void OnUpgradeItem2BtnCallBack()
    {
        UEHostMount.MountInfo.UnLockMount unlockInfo = mMount.GetUnlockMountInfo(mCurSelMountID);
        if (unlockInfo == null
            || unlockInfo.MountEquipId == null
            || unlockInfo.MountEquipId.Length <= mSlot)
        {
            return;
        }

        DATA_TYPE dt;
        MOUNT_CONFIG mountConfig = UEGlobal.GetDataMan().GetData((uint)mCurSelMountID, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_CONFIG;
        MOUNT_EQUIP_SLOT_UPGRADE_CONFIG mountSlotConfig = null;
        if (mountConfig == null)
        {
            return;
        }
        if (mountConfig != null
            && mountConfig.mount_slot != null
            && mountConfig.mount_slot.Length > mSlot)
        {
            mountSlotConfig = UEGlobal.GetDataMan().GetData((uint)mountConfig.mount_slot[mSlot].upgrade_cfg_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_EQUIP_SLOT_UPGRADE_CONFIG; ;
        }
        if (mountSlotConfig == null)
        {
            return;
        }
        int level = unlockInfo.cultivate_num[mSlot];
        if (level >= 0 && level < mountSlotConfig.cultivate_size)
        {
            DlgGeneralItemBuy buy = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>();
            if (buy != null)
            {
                buy.InitData((uint)mountSlotConfig.info[level].id2);
            }
        }
    }

    /// <summary>
    /// Shows the item hover for the first material of step info[level]. level starts at -100 so
    /// that an out-of-range mSlot falls into the below-zero branch, which logs and returns.
    /// </summary>
    void OnUpgradeItem1IcoBtnCallBack()
    {
        int level = -100;
        DATA_TYPE dt;
        MOUNT_CONFIG mountConfig = null;
        MOUNT_EQUIP_SLOT_UPGRADE_CONFIG mountSlotConfig = null;

        UEHostMount.MountInfo.UnLockMount unlockInfo = mMount.GetUnlockMountInfo(mCurSelMountID);
        if (unlockInfo != null)
        {
            if(mSlot>=0 && mSlot<unlockInfo.MountEquipId.Length)
            {
                level = unlockInfo.cultivate_num[mSlot];
            }
            if (level < 0)
            {
                BelraVex.UELogMan.LogError("slot level small than 0. The mount ID is :" + unlockInfo.MountID + ". The Slot index is: " + mSlot);
                return;
            }

            mountConfig = UEGlobal.GetDataMan().GetData((uint)unlockInfo.MountID, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_CONFIG;
            if (mountConfig == null)
            {
                BelraVex.UELogMan.LogError("cannot find the Mount Template with Tid:" + unlockInfo.MountID);
                return;
            }
            if (mountConfig != null
                && mountConfig.mount_slot != null
                && mountConfig.mount_slot.Length > mSlot)
            {
                mountSlotConfig = UEGlobal.GetDataMan().GetData((uint)mountConfig.mount_slot[mSlot].upgrade_cfg_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_EQUIP_SLOT_UPGRADE_CONFIG; ;
            }

            // Only levels below cultivate_size have a next step to show, so a full slot shows no
            // hover.
            if (level < mountSlotConfig.cultivate_size)
            {
                int itemId = mountSlotConfig.info[level].id;
                UIUtility.ShowIvtrItemHover((uint)itemId, DlgEquipHover.From.Other);
            }
        }
    }

    /// <summary>
    /// Same as OnUpgradeItem1IcoBtnCallBack, but shows the hover for the second material, id2.
    /// </summary>
    void OnUpgradeItem2IcoBtnCallBack()
    {
        int level = -100;
        DATA_TYPE dt;
        MOUNT_CONFIG mountConfig = null;
        MOUNT_EQUIP_SLOT_UPGRADE_CONFIG mountSlotConfig = null;

        UEHostMount.MountInfo.UnLockMount unlockInfo = mMount.GetUnlockMountInfo(mCurSelMountID);
        if (unlockInfo != null)
        {
            if (mSlot >= 0 && mSlot < unlockInfo.MountEquipId.Length)
            {
                level = unlockInfo.cultivate_num[mSlot];
            }
            if (level < 0)
            {
                BelraVex.UELogMan.LogError("slot level small than 0. The mount ID is :" + unlockInfo.MountID + ". The Slot index is: " + mSlot);
                return;
            }

            mountConfig = UEGlobal.GetDataMan().GetData((uint)unlockInfo.MountID, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_CONFIG;
            if (mountConfig == null)
            {
                BelraVex.UELogMan.LogError("cannot find the Mount Template with Tid:" + unlockInfo.MountID);
                return;
            }
            if (mountConfig != null
                && mountConfig.mount_slot != null
                && mountConfig.mount_slot.Length > mSlot)
            {
                mountSlotConfig = UEGlobal.GetDataMan().GetData((uint)mountConfig.mount_slot[mSlot].upgrade_cfg_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as MOUNT_EQUIP_SLOT_UPGRADE_CONFIG; ;
            }

            if (level < mountSlotConfig.cultivate_size)
            {
                int itemId = mountSlotConfig.info[level].id2;
                UIUtility.ShowIvtrItemHover((uint)itemId, DlgEquipHover.From.Other);
            }
        }
    }

    /// <summary>
    /// Plays the quality-rise feedback: the effect named by UpgradeEffectPath at EffectNode, then
    /// the selected slot cell's own effect when that cell exists.
    /// </summary>
    public void PlayMountEquipEffect()
    {
        if (mMount == null || sealMan == null || mountMan == null)
        {
            return;
        }

        UEGlobal.AddUIEffect(UpgradeEffectPath, EffectNode);

        if (MountEquipSlotGridView != null
            && mSlot >= 0
            && mSlot < MountEquipSlotGridView.GetCellCount())
        {
            DlgGridCell mountSealUpgradeCell = MountEquipSlotGridView.GetCell(mSlot);
            if (mountSealUpgradeCell != null)
            {
                DlgMountEquipSlotItem item = (mountSealUpgradeCell as Component).GetComponent<DlgMountEquipSlotItem>();
                
                if (item != null)
                {
                    item.PlayEffect();
                }
            }
        }
    }
}
