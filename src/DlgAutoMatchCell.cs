/*
 * Shows one dungeon in the auto-match list and keeps whether it is ticked. SetInfo loads the
 * dungeon config from the entry's DungeonId and fills in the check box, icon, difficulty-aware
 * name, description and star grid. The getters then report the check state, dungeon id and dungeon
 * type to the caller.
 */
using UnityEngine;

// 自动匹配副本项
public class DlgAutoMatchCell : DlgGridCell
{
    public DlgCheckBox checkBox;

    public UISprite IconSp;
    public UILabel NameLabel;
    public UILabel DescLabel;
    public DlgGridView StarGridView;

    UIDataAutoMatch mData;
    DYNAMIC_INSTANCE_CONFIG mDungeonConfig;

    public void SetInfo(UIDataAutoMatch data, bool prefSelect, bool PrefDelete)
    {
        mData = data;
        // When the data is null, the earlier config is kept. When the config lookup fails, null is
        // stored, so GetDungeonId returns 0 and GetDungeonType returns ERROR.
        if (mData == null)
        {
            return;
        }

        mDungeonConfig = UEDataUtil.GetDungeonConfig(mData.DungeonId);
        if (mDungeonConfig == null)
        {
            return;
        }

        bool isSelect = false;
        // If neither saved flag is set, the default tick depends on the host level falling within
        // the inclusive range; e.g. a range of 20..40 and level 30 ticks the box. Otherwise
        // prefSelect decides, so a set delete flag with prefSelect false leaves the box unticked.
        if (!prefSelect && !PrefDelete)
        {
            int curLevel = UEGlobal.GetHostPlayerLevel();
            if (curLevel >= mData.DefaultCheckMinLv && curLevel <= mData.DefaultCheckMaxLv)
            {
                isSelect = true;
            }
        }
        else
        {
            isSelect = prefSelect;
        }

        // 选择框
        if (checkBox != null)
        {
            checkBox.SetChecked(isSelect, true);
        }

        // 图标
        if (IconSp != null)
        {
            UEUITools.SetSpriteName(IconSp, UEDungeon.GetDungeonIcon((UEDungeon.DUNGEON_TYPE)mDungeonConfig.type, false));
        }

        // 名字
        if (NameLabel != null)
        {
            NameLabel.text = UEGlobal.GetDungeon() != null ? UEGlobal.GetDungeon().GetNameWithDiffculty(mDungeonConfig) : string.Empty;
        }

        // 描述
        if (DescLabel != null)
        {
            DescLabel.text = mData.Desc;
        }

        // 星星难度
        if (StarGridView != null)
        {
            // StartNum sets how many star cells the grid builds.
            StarGridView.Init(mData.StartNum, StarCellCreate);
            StarGridView.UpdateView();
        }
    }

    void StarCellCreate(DlgGridCell cell, int index)
    {
    }
    
    // 是否被选择
    public bool IsCheck()
    {
        if (checkBox != null)
        {
            return checkBox.IsChecked();
        }
        return false;
    }
    
    // 副本ID
    public uint GetDungeonId()
    {
        if (mDungeonConfig != null)
        {
            return mDungeonConfig.id;
        }
        return 0;
    }

    // 副本类型
    public UEDungeon.DUNGEON_TYPE GetDungeonType()
    {
        if (mDungeonConfig != null)
        {
            return (UEDungeon.DUNGEON_TYPE)mDungeonConfig.type;
        }
        return UEDungeon.DUNGEON_TYPE.ERROR;
    }

    // 改变选择状态
    public void ChangeCheckState()
    {
        if (checkBox != null)
        {
            bool isCheck = checkBox.IsChecked();
            // Flips the current tick and, like SetInfo, passes true as the second SetChecked
            // argument.
            checkBox.SetChecked(!isCheck, true);
        }
    }
}
