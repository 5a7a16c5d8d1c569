/*
 * Shows what the host player's current level unlocks and what the next level will unlock, along
 * with the per-level stat gains for the player's profession. On each show, UpDataCon reads the
 * class config for the stat text. It then collects up to six image and operation pairs for the
 * current level and for level plus one from the grade-up table into two lists. Two grid views are
 * built from those lists, and their create callbacks index into them, so the lists must be filled
 * before the grids are initialised. Tapping a current-level icon runs its linked operation, while
 * next-level icons only display.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgLevelUnlock : DlgPanel
{
    private const int MAX_NUM = 6;

    public DlgButton _mainCon;
    public DlgGridView _currentGridView;
    public DlgGridView _nextGridView;
    public UILabel _attributeLabel;

    /// <summary>
    /// One grid icon: the sprite name to display and the operation id run when it is tapped.
    /// </summary>
    private struct operate_info
    {
        public string imgName;
        public int operateId;
    }

    private List<operate_info> currentInfo;
    private List<operate_info> nextInfo;

    public override void OnInit()
    {
        base.OnInit();
        _mainCon.SetOnClickCallback(OnClickClose);
    }

    void OnClickClose()
    {
        Close();
    }

    public override void OnShow()
    {
        base.OnShow();
        UpDataCon();
    }

    void UpDataCon()
    {
        int prof = UEGlobal.GetHostPlayer().Profession;
        int level = UEGlobal.GetHostPlayer().Level;

        CHARACTER_CLASS_CONFIG con = UEDataUtil.GetCharacterClassConfig(prof);
        CHARACTER_CLASS_CONFIG.PROF_LVL_PROP propCofig = null;

        // Finds the first entry from index 1 whose level_required is at least the player's level
        // and uses the entry before it. With requirements 1, 10, 20 and level 15, index 2 matches
        // and entry 1 is used. Above every requirement nothing matches, and the method returns
        // before touching labels or grids.
        for (int i = 1; i < con.lvl_prop_data.Length; ++i)
        {
            if (level <= con.lvl_prop_data[i].level_required)
            {
                propCofig = con.lvl_prop_data[i - 1];
                break;
            }
        }
        if (propCofig == null)
        {
            return;
        }

        _attributeLabel.text = string.Format(UEGlobal.GetString("LEVEL_UP_ATTRIBUTE"), propCofig.lvlup_hp, propCofig.lvlup_defence, propCofig.lvlup_max_att);

        List<UIDataGradeUp> allInfo = UIDataUtil.GetLstGradeUp();

        UIDataGradeUp currentLevelInfo = null;
        UIDataGradeUp nextLevelInfo = null;

        for (int i = 0; i < allInfo.Count; ++i)
        {
            if (allInfo[i].level == level)
                currentLevelInfo = allInfo[i];

            if (allInfo[i].level == level + 1)
                nextLevelInfo = allInfo[i];
        }

        // A level absent from the table gets a new empty record, so the reads below work on an
        // object instead of null.
        if (currentLevelInfo == null)
            currentLevelInfo = new UIDataGradeUp();
        if (nextLevelInfo == null)
            nextLevelInfo = new UIDataGradeUp();

        currentInfo = new List<operate_info>();
        nextInfo = new List<operate_info>();

        AddData(currentInfo, currentLevelInfo.imgName0, currentLevelInfo.operationID0);
        AddData(currentInfo, currentLevelInfo.imgName1, currentLevelInfo.operationID1);
        AddData(currentInfo, currentLevelInfo.imgName2, currentLevelInfo.operationID2);
        AddData(currentInfo, currentLevelInfo.imgName3, currentLevelInfo.operationID3);
        AddData(currentInfo, currentLevelInfo.imgName4, currentLevelInfo.operationID4);
        AddData(currentInfo, currentLevelInfo.imgName5, currentLevelInfo.operationID5);

        AddData(nextInfo, nextLevelInfo.imgName0, nextLevelInfo.operationID0);
        AddData(nextInfo, nextLevelInfo.imgName1, nextLevelInfo.operationID1);
        AddData(nextInfo, nextLevelInfo.imgName2, nextLevelInfo.operationID2);
        AddData(nextInfo, nextLevelInfo.imgName3, nextLevelInfo.operationID3);
        AddData(nextInfo, nextLevelInfo.imgName4, nextLevelInfo.operationID4);
        AddData(nextInfo, nextLevelInfo.imgName5, nextLevelInfo.operationID5);


        _currentGridView.Init(currentInfo.Count, CCreateBack, CSelectBack);
        _currentGridView.UpdateView();
        _nextGridView.Init(nextInfo.Count, NCreateBack);
        _nextGridView.UpdateView();
    }

    /// <summary>
    /// Skips slots whose image name is null or empty, so each list holds only filled slots and each
    /// grid's count matches its list.
    /// </summary>
    void AddData(List<operate_info> list, string img, int operateId)
    {
        if (img != string.Empty && img != null)
        {
            operate_info operateInfo = new operate_info();
            operateInfo.imgName = img;
            operateInfo.operateId = operateId;
            list.Add(operateInfo);
        }
    }

    void CCreateBack(DlgGridCell cell, int index)
    {
        UISprite sprite = cell.GetCellComponent<UISprite>(0);
        UEUITools.SetSpriteName(sprite, currentInfo[index].imgName, UEUITools.SpriteSetType.None);
    }

    void CSelectBack(DlgGridCell cell, int index)
    {
        if (UEGlobal.GetLinkOperateMan() != null)
        {
            UEGlobal.GetLinkOperateMan().LinkOperate(currentInfo[index].operateId, string.Empty);
        }
    }

    void NCreateBack(DlgGridCell cell, int index)
    {
        UISprite sprite = cell.GetCellComponent<UISprite>(0);
        UEUITools.SetSpriteName(sprite, nextInfo[index].imgName, UEUITools.SpriteSetType.None);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        currentInfo = null;
        nextInfo = null;
    }
}
