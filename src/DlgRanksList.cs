/*
 * Builds the ranking menu. Rank entries from UIDataUtil are split into root entries and sub
 * groups, root cells are filled and selected through the folding scroll view, and the chosen
 * ranking is shown in a separate sub panel. Sub panels are collected in a dictionary keyed by
 * RankType value. Selecting a root or a sub entry first hides every panel except the one for the
 * target key, then shows or opens that panel and calls Init on it. DlgRanksMainCell calls back
 * into AddSubUI, HideAllSubUI and GetIndex, and OnClose closes every collected panel.
 */
using System.Collections.Generic;
using UnityEngine;
using GNET.Rpcdata;

//总排行榜面板
public class DlgRanksList : DlgPanel
{
    /// <summary>
    /// Root list, with one cell per type-1 entry, built in OnPostInit.
    /// </summary>
    public DlgFoldingScrollView _rankScrollView;

    /// <summary>
    /// Root cell positions are read as these values in OnSelectScrollCell and SelectRank, so the
    /// order must match the order of type-1 entries in the rank data. The values are also the keys
    /// of _subUIDict.
    /// </summary>
    public enum RankType
    {
        FIGHT_POWER_RANK,   //战力排行榜
        PLAYER_LEVEL_RANK,  //角色等级排行榜
        PLYAER_OFFLINE_ARENA_RANK,  //玩家离线竞技场排行榜
        ARENA3V3_RANK,  //3v3竞技场排行榜
        LEAGUE_RANK, //联盟排行榜
        BADMEN_RANK, //恶棍排行榜
        FLOWER_RANK, //鲜花排行榜
        ACHIEVENT_RANK, //成就排行榜
        PRETIGE_RANK, //声望排行榜
        CAMP_LEAGUE_RANK, //阵营联盟排行榜
        HOME_SUIT_RANK,   //家具套装积分排行榜
        MOUNT_POWER_RANK,       //坐骑评分排行榜
        WING_POWER_RANK,           //原羽翼评分排行榜
        SERVANT_POWER_RANK,       //女仆评分排行榜
        OCCUPATION_LV_RANK, //职业等级排行榜
        COUNT,
    };
    // 战力排行榜二级页签枚举
    public enum FightPowerType
    {
        POWER_ALL_RANK,//战力总榜
        EQUIPMENT_POWER_RANK,//装备战力
        SKILL_POWER_RANK,//技能战力
        MOUNT_POWER_RANK,//坐骑战力
        WING_POWER_RANK,//羽翼战力
        SERVANT_POWER_RANK, //女仆战力
        COUNT,

    };
    // 职业等级排行榜二级页签枚举
    public enum LevelType
    {
        LV_ALL_RANK,//等级总排行
        PRO1_LV_RANK,//刺客榜
        PRO2_LV_RANK,//战士榜
        PRO3_LV_RANK,//祭祀榜
        PRO4_LV_RANK,//死灵榜
        PRO5_LV_RANK,//妖精榜
        COUNT,

    };

    //鲜花榜二级标签枚举
    public enum FlowerType
    {
        THIS_WEEK_RANK, //本周
        LAST_WEEK_RANK, //上周
        COUNT,
    };

    public enum CampLeagueType
    {
        CAMPA_LEAGUE_RANK,  //阵营A联盟排行
        CAMPB_LEAGUE_RANK,  //阵营B联盟排行
        count,
    };


    /// <summary>
    /// Sub panels keyed by RankType value. HideAllSubUI hides all but one key and OnClose closes
    /// all of them. Storing a panel again under the same key replaces the entry.
    /// </summary>
    private Dictionary<int, DlgPanel> _subUIDict = new Dictionary<int, DlgPanel>();

    List<UIDataRank> mXmlDataList = new List<UIDataRank>();
    /// <summary>
    /// Entries whose type is 1, in list order; their positions are the root cell indexes.
    /// </summary>
    List<UIDataRank> mXmlRoot = new List<UIDataRank>();
    /// <summary>
    /// Entries grouped by fromIndex, in list order. A key must equal the position of the root it
    /// belongs under, because OnCreateScrollCell looks groups up by root cell index.
    /// </summary>
    Dictionary<int, List<UIDataRank>> mXmlSub = new Dictionary<int, List<UIDataRank>>();

    List<UIDataRank> mXmlNowUse = new List<UIDataRank>();

    public override void OnPostInit()
    {
        base.OnPostInit();

        mXmlDataList = UIDataUtil.GetLstRank();        

        int RootCount = 0;
        // One entry can land in both collections: type 1 makes it a root, and a fromIndex of 0 or
        // more also files it under that group. A negative fromIndex keeps it out of every group.
        for (int i = 0; i < mXmlDataList.Count ; i ++)
        {
            if(mXmlDataList[i].type == 1)
            {
                mXmlRoot.Add(mXmlDataList[i]);
                ++RootCount;
            }

            int index = mXmlDataList[i].fromIndex;

            if (index >= 0)
            {
                if(mXmlSub.ContainsKey(index))
                {
                    mXmlSub[index].Add(mXmlDataList[i]);
                }
                else
                {
                    mXmlSub[index] = new List<UIDataRank>();
                    mXmlSub[index].Add(mXmlDataList[i]);
                }
            }
        }

        // Init must come before UpdateView(0). The callbacks passed here are what fill root cells
        // and react when one is selected.
        _rankScrollView.Init(RootCount, OnCreateScrollCell, OnSelectScrollCell);
        _rankScrollView.UpdateView(0);
    }

    /// <summary>
    /// Last root index handled by OnSelectScrollCell. It starts at -1 so the first selection,
    /// including index 0, is never skipped.
    /// </summary>
    private int mPreSelectedIndx = -1;

    #region cell 生成时、选择时回调
    /// <summary>
    /// Hands each root cell its entry and its sub group. When no entry has that fromIndex it passes
    /// null, which the cell treats as having no sub list.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (item != null)
        {
            var dlgItem = item.GetComponent<DlgRanksMainCell>();

            if (dlgItem != null)
            {
                if(mXmlSub.ContainsKey(index))
                {
                    dlgItem.Init(index, mXmlRoot[index], mXmlSub[index]);
                }
                else
                {
                    dlgItem.Init(index, mXmlRoot[index], null);
                }
            }
        }
    }

    /// <summary>
    /// Selecting the same index twice in a row does nothing. Otherwise the cell's sub list is
    /// rebuilt, and the index, read as a RankType, decides which sub panel to show.
    /// </summary>
    public void OnSelectScrollCell(DlgGridCell item, int index)
    {
        if (mPreSelectedIndx == index) return;

        mPreSelectedIndx = index;
        var dlgItem = item.GetComponentInChildren<DlgRanksMainCell>();
       if (dlgItem != null)
        {
            dlgItem.CreateCell(index);
        }

        // Fight power, player level and flower only hide other panels here; their panels open when
        // a sub cell is picked in DlgRanksMainCell.OnSelectCell. RankType values without a case
        // only rebuild the sub list.
        switch ((RankType)index)
        {
            case RankType.FIGHT_POWER_RANK:
                {
                    HideAllSubUI((int)RankType.FIGHT_POWER_RANK);
                }
                break;
            case RankType.PLAYER_LEVEL_RANK:
                {
                    HideAllSubUI((int)RankType.PLAYER_LEVEL_RANK);
                }
                break;
            case RankType.PLYAER_OFFLINE_ARENA_RANK:
                {
                    HideAllSubUI((int)RankType.PLYAER_OFFLINE_ARENA_RANK);
                    // Every panel case follows one pattern. It reuses the dialog the UI manager
                    // already has, shows it and runs Init again; if there is none, it opens one
                    // and runs Init on it. Either way the result is stored under this index, so
                    // later hides and OnClose reach it.
                    _subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerArena>();
                    var dlg = _subUIDict[index] as DlgRankPlayerArena;
                    if (dlg != null)
                    {
                        dlg.Show();
                        dlg.Init(DlgArenaRankings.LADDER_TABLE);
                    }
                    else
                    {
                        _subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankPlayerArena>(false);
                        var child = _subUIDict[index] as DlgRankPlayerArena;
                        if (child != null)
                        {
                            child.Init(DlgArenaRankings.LADDER_TABLE);
                        }
                    }
                }
                break;
            case RankType.LEAGUE_RANK:
                {
                    HideAllSubUI((int)RankType.LEAGUE_RANK);
                    _subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankLeague>();
                    var dlg = _subUIDict[index] as DlgRankLeague;
                    if (dlg != null)
                    {
                        dlg.Show();
                        dlg.Init(101);
                    }
                    else
                    {
                        _subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankLeague>(false);
                        var child = _subUIDict[index] as DlgRankLeague;
                        if (child != null)
                        {
                            child.Init(101);
                        }
                    }
                }
                break;
            case RankType.ARENA3V3_RANK:
                {
                    HideAllSubUI((int)RankType.ARENA3V3_RANK);
                    _subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRank3V3>();
                    var dlg = _subUIDict[index] as DlgRank3V3;
                    if (dlg != null)
                    {
                        dlg.Show();
                        dlg.Init(101);
                    }
                    else
                    {
                        _subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRank3V3>(false);
                        var child = _subUIDict[index] as DlgRank3V3;
                        if (child != null)
                        {
                            child.Init(101);
                        }
                    }
                }
                break;
            case RankType.BADMEN_RANK:
                {
                    HideAllSubUI((int)RankType.BADMEN_RANK);
                    _subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankBadmen>();
                    var dlg = _subUIDict[index] as DlgRankBadmen;
                    if (dlg != null)
                    {
                        dlg.Show();
                        dlg.Init(12);
                    }
                    else
                    {
                        _subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankBadmen>(false);
                        var child = _subUIDict[index] as DlgRankBadmen;
                        if (child != null)
                        {
                            child.Init(12);
                        }
                    }
                }
                break;
            case RankType.FLOWER_RANK:
                {
                    HideAllSubUI((int)RankType.FLOWER_RANK);
                }
                break;
            case RankType.ACHIEVENT_RANK:
                {
                    HideAllSubUI((int)RankType.ACHIEVENT_RANK);
                    _subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankAchievement>();
                    var dlg = _subUIDict[index] as DlgRankAchievement;
                    if (dlg != null)
                    {
                        dlg.Show();
                        dlg.Init(14);
                    }
                    else
                    {
                        _subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankAchievement>(false);
                        var child = _subUIDict[index] as DlgRankAchievement;
                        if (child != null)
                        {
                            child.Init(14);
                        }
                    }
                }
                break;
            case RankType.PRETIGE_RANK:
                {
                    HideAllSubUI((int)RankType.PRETIGE_RANK);
                    _subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankPretige>();
                    var dlg = _subUIDict[index] as DlgRankPretige;
                    if (dlg != null)
                    {
                        dlg.Show();
                        dlg.Init(15);
                    }
                    else
                    {
                        _subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankPretige>(false);
                        var child = _subUIDict[index] as DlgRankPretige;
                        if (child != null)
                        {
                            child.Init(15);
                        }
                    }
                }
                break;
            case RankType.CAMP_LEAGUE_RANK:
                {
                    HideAllSubUI((int)RankType.CAMP_LEAGUE_RANK);
                    // Unlike the other cases, an existing dialog is shown without being stored
                    // again, so the dictionary keeps whatever was stored under this key before.
                    var dlg = UEGlobal.GetUIMan().GetDialog<DlgRankCampPersonal>();
                    if (dlg != null)
                    {
                        dlg.Show();
                        dlg.Init(18);
                    }
                    else
                    {
                        var child = UEGlobal.GetUIMan().OpenDialog<DlgRankCampPersonal>(false);
                        _subUIDict[index] = child;
                        if (child != null)
                        {
                            child.Init(18);
                        }
                    }
                }
                break;
            case RankType.HOME_SUIT_RANK:
                {
                    HideAllSubUI((int)RankType.HOME_SUIT_RANK);
                    _subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankHomePoint>();
                    var dlg = _subUIDict[index] as DlgRankHomePoint;
                    if (dlg != null)
                    {
                        dlg.Show();
                        dlg.Init(17);
                    }
                    else
                    {
                        _subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankHomePoint>(false);
                        var child = _subUIDict[index] as DlgRankHomePoint;
                        if (child != null)
                        {
                            child.Init(17);
                        }
                    }
                }
                break;
        }
    }
    #endregion

    #region 界面 Show、Hide、Close
    public override void OnClose()
    {
        base.OnClose();
        // Every stored sub panel is closed along with this one, and null entries are skipped.
        foreach (var pair in _subUIDict)
        {
            var panel = pair.Value;
            if (panel != null)
            {
                panel.Close();
            }
        }
    }

    #endregion

    #region 函数


    /// <summary>
    /// DlgRanksMainCell uses this to register the panels it opens, under the key GetIndex returns
    /// for that sub entry. A later call with the same key replaces the entry.
    /// </summary>
    public void AddSubUI(int index, DlgPanel panel)
    {
        _subUIDict[index] = panel;       
    }

    /// <summary>
    /// Hides every stored panel except the one under index; the spared panel is left as it is, not
    /// shown.
    /// </summary>
    public void HideAllSubUI(int index)
    {
        foreach (var pair in _subUIDict)
        {
            if(pair.Key == index) continue;
            var panel = pair.Value;
            if (panel != null)
            {
                panel.Hide();
            }
        }
    }

    /// <summary>
    /// 选择排行榜类型
    /// </summary>
    public void SelectRank(RankType type, int index = 0)
    {
        // Selects and scrolls to the root cell at the type's position. For an index above 0 it
        // then selects that sub cell inside the root; index 0 makes no sub selection call.
        if (_rankScrollView != null)
        {
            _rankScrollView.SelectAndScrollToCell((int)type, false, true);
            if (index > 0)
            {
                var cell = _rankScrollView.GetCell((int)type) as DlgRanksMainCell;
                if (cell != null)
                {
                    cell.SelectCell(index);
                }
            }
        }
    }

    /// <summary>
    /// Maps a sub entry's group and position to the _subUIDict key of the panel it opens, so
    /// HideAllSubUI spares that panel. Fight power positions 0 to 2 map to FIGHT_POWER_RANK, and 3,
    /// 4 and 5 map to the mount, wing and servant values. Level position 0 maps to
    /// PLAYER_LEVEL_RANK and any other position to OCCUPATION_LV_RANK. Camp league maps to itself,
    /// and anything else returns 0.
    /// </summary>
    public int GetIndex(int fromIndex, int index)
    {
        int selectIndex = 0;
        if (fromIndex == (int)RankType.FIGHT_POWER_RANK)
        {
            if (index <= 2)
            {
                selectIndex = (int)RankType.FIGHT_POWER_RANK;
            }
            else if ( index == 3)
                selectIndex = (int)RankType.MOUNT_POWER_RANK;
            else if( index == 4)
                selectIndex = (int)RankType.WING_POWER_RANK;
            else if(index == 5)
                selectIndex = (int)RankType.SERVANT_POWER_RANK;                
        }
        else if (fromIndex == (int)RankType.PLAYER_LEVEL_RANK)
        {
            if (index == 0)
            {
                selectIndex = (int)RankType.PLAYER_LEVEL_RANK;

            }
            else
                selectIndex = (int)RankType.OCCUPATION_LV_RANK;
        }
        else if (fromIndex == (int)RankType.CAMP_LEAGUE_RANK)
        {
            selectIndex = (int)RankType.CAMP_LEAGUE_RANK;
        }
        return selectIndex;
    }

    #endregion
}
