/*
 * Gives static, lazily cached access to client data tables held by the manager from
 * UEGlobal.GetUIDataMan(). Each getter checks its own private static field, fetches the table with
 * GetDataList (or GetDataLists) and a UIDataType key while that field is null, then returns the
 * same object on later calls. A few getters derive data instead: two lists of dialog names are
 * filtered from the special-dialog table, and loading tips are grouped by image index.
 * GetGeneralLimit alone looks up one row by id on each call and keeps no cache.
 */
using System.Collections.Generic;

/// <summary>
/// Has only static members, so every cache is shared by all callers for the life of the process; no
/// member of this class clears or refetches a field once it holds a non-null value.
/// </summary>
public class UIDataUtil
{
    // Util GetList

    public static List<UIDataFPHelper> GetLstFPHelper() {
        // The null test is the only guard: if GetDataList returns null the field stays null and
        // the next call fetches again, while a non-null list, even an empty one, is kept from then
        // on.
        if (msLstFPHelper == null) {
            // GetUIDataMan() is used here without a null check, so calling any of these getters
            // before the manager exists throws a NullReferenceException rather than returning
            // null.
            msLstFPHelper = UEGlobal.GetUIDataMan().GetDataList<UIDataFPHelper>(UIDataType.FightPowerHelper);
        }
        // Callers get the cached reference itself, so an Add, Remove or Sort done by one caller is
        // seen by every later caller of this getter.
        return msLstFPHelper;
    }
    private static List<UIDataFPHelper> msLstFPHelper = null;


    /// <summary>
    /// The generic row type and the UIDataType key are passed separately, so the compiler does not
    /// check that they belong together; each getter must pair its row class with the matching key.
    /// </summary>
    public static List<UIDataCompose> GetLstCompose() {
        if (msLstCompose == null) {
            msLstCompose = UEGlobal.GetUIDataMan().GetDataList<UIDataCompose>(UIDataType.Compose);
        }
        return msLstCompose;
    }
    private static List<UIDataCompose> msLstCompose = null;

    /// <summary>
    /// The cache field here is msLstDontDestoryOnLoad rather than a name built from the method;
    /// both dialog-name builders below read the table through this getter, so they share one fetch.
    /// </summary>
    public static List<UIDataSpecialDialog> GetLstSpecialDialog() {
        if (msLstDontDestoryOnLoad == null) {
            msLstDontDestoryOnLoad = UEGlobal.GetUIDataMan().GetDataList<UIDataSpecialDialog>(UIDataType.SpecialDialog);
        }
        return msLstDontDestoryOnLoad;
    }
    /// <summary>
    /// Filled only by GetLstSpecialDialog and read, through it, by GetDlgsSavedOnLoad and
    /// GetDlgsSavedOnBtnClose.
    /// </summary>
    private static List<UIDataSpecialDialog> msLstDontDestoryOnLoad = null;

    /// <summary>
    /// Builds the names of special dialogs whose IsSaveOnLoad accepts playerLevel. The list is
    /// built on the first call only; later calls return that cached list and do not read
    /// playerLevel, so the result matches the level given on the first call.
    /// </summary>
    public static List<string> GetDlgsSavedOnLoad(int playerLevel) {
        if (msDlgsSaveOnLoad == null) {
            // The result list is assigned before the table is read, so if the table is null an
            // empty list is cached and no later call fetches again.
            msDlgsSaveOnLoad = new List<string>();
            List<UIDataSpecialDialog> msDlgsDontDestoryOnLoad = GetLstSpecialDialog();
            if (msDlgsDontDestoryOnLoad != null) {
                // Rows are visited in table order and a name is added once per matching row, so a
                // name that appears in two matching rows appears twice in the result.
                for (int i = 0; i < msDlgsDontDestoryOnLoad.Count; i++) {
                    if (msDlgsDontDestoryOnLoad[i].IsSaveOnLoad(playerLevel)) {
                        msDlgsSaveOnLoad.Add(msDlgsDontDestoryOnLoad[i].name);
                    }
                }
            }
        }
        return msDlgsSaveOnLoad;
    }
    /// <summary>
    /// Holds derived names rather than table rows.
    /// </summary>
    private static List<string> msDlgsSaveOnLoad = null;
    /// <summary>
    /// Takes no level: a dialog is kept when its saveOnBtnClose is greater than zero, so 0 and
    /// negative values both leave it out. As with the on-load list, a null table caches an empty
    /// list.
    /// </summary>
    public static List<string> GetDlgsSavedOnBtnClose() {
        if (msDlgsSaveOnCommonBtnClose == null) {
            msDlgsSaveOnCommonBtnClose = new List<string>();
            List<UIDataSpecialDialog> msDlgsDontDestoryOnLoad = GetLstSpecialDialog();
            if (msDlgsDontDestoryOnLoad != null) {
                for (int i = 0; i < msDlgsDontDestoryOnLoad.Count; i++) {
                    if (msDlgsDontDestoryOnLoad[i].saveOnBtnClose > 0) {
                        msDlgsSaveOnCommonBtnClose.Add(msDlgsDontDestoryOnLoad[i].name);
                    }
                }
            }
        }
        return msDlgsSaveOnCommonBtnClose;
    }
    private static List<string> msDlgsSaveOnCommonBtnClose = null;

    public static List<UIDataSkin> GetLstSkin() {
        if (msLstSkin == null) {
            msLstSkin = UEGlobal.GetUIDataMan().GetDataList<UIDataSkin>(UIDataType.Skin);
        }
        return msLstSkin;
    }
    private static List<UIDataSkin> msLstSkin = null;

    public static List<UIDataMount> GetLstMount() {
        if (msLstMount == null) {
            msLstMount = UEGlobal.GetUIDataMan().GetDataList<UIDataMount>(UIDataType.Mount);
        }
        return msLstMount;
    }
    private static List<UIDataMount> msLstMount = null;

    public static List<UIDataAdventure> GetLstAdventure() {
        if (msLstAdventure == null) {
            msLstAdventure = UEGlobal.GetUIDataMan().GetDataList<UIDataAdventure>(UIDataType.Adventure);
        }
        return msLstAdventure;
    }
    private static List<UIDataAdventure> msLstAdventure = null;

    public static List<UIDataRedPointLevel> GetLstRedPointLevel() {
        if (msLstRedPointLevel == null) {
            msLstRedPointLevel = UEGlobal.GetUIDataMan().GetDataList<UIDataRedPointLevel>(UIDataType.RedPointLevel);
        }
        return msLstRedPointLevel;
    }
    private static List<UIDataRedPointLevel> msLstRedPointLevel = null;

    public static List<UIDataDailyTask> GetLstDailyTask() {
        if (msLstDailyTask == null) {
            msLstDailyTask = UEGlobal.GetUIDataMan().GetDataList<UIDataDailyTask>(UIDataType.DailyTask);
        }
        return msLstDailyTask;
    }
    private static List<UIDataDailyTask> msLstDailyTask = null;

    public static List<UIDataWing> GetLstWing() {
        if (msLstWing == null) {
            msLstWing = UEGlobal.GetUIDataMan().GetDataList<UIDataWing>(UIDataType.Wing);
        }
        return msLstWing;
    }
    private static List<UIDataWing> msLstWing = null;

    public static List<UIDataServantItem> GetLstServantItem() {
        if (msLstServantItem == null) {
            msLstServantItem = UEGlobal.GetUIDataMan().GetDataList<UIDataServantItem>(UIDataType.ServantItem);
        }
        return msLstServantItem;
    }
    private static List<UIDataServantItem> msLstServantItem = null;

    public static List<UIDataServantShape> GetLstServantShape() {
        if (msLstServantShape == null) {
            msLstServantShape = UEGlobal.GetUIDataMan().GetDataList<UIDataServantShape>(UIDataType.ServantShape);
        }
        return msLstServantShape;
    }
    private static List<UIDataServantShape> msLstServantShape = null;
    /// <summary>
    /// Servant skills and general skills come from two separate tables, each with its own cache
    /// field.
    /// </summary>
    public static List<UIDataServantSkill> GetLstServantSkill()
    {
        if (msLstServantSkill == null)
        {
            msLstServantSkill = UEGlobal.GetUIDataMan().GetDataList<UIDataServantSkill>(UIDataType.ServantSkill);
        }
        return msLstServantSkill;
    }
    private static List<UIDataServantSkill> msLstServantSkill = null;
    public static List<UIDataSkill> GetLstSkill()
    {
        if (msLstSkill == null)
        {
            msLstSkill = UEGlobal.GetUIDataMan().GetDataList<UIDataSkill>(UIDataType.Skill);
        }
        return msLstSkill;
    }
    private static List<UIDataSkill> msLstSkill = null;
    public static List<UIDataActivityInfo> GetLstActivityInfo() {
        if (msLstActivityInfo == null) {
            msLstActivityInfo = UEGlobal.GetUIDataMan().GetDataList<UIDataActivityInfo>(UIDataType.ActivityInfo);
        }
        return msLstActivityInfo;
    }
    private static List<UIDataActivityInfo> msLstActivityInfo = null;

    public static List<UIDataDailyTaskConf> GetLstDailyTaskConf() {
        if (msLstDailyTaskConf == null) {
            msLstDailyTaskConf = UEGlobal.GetUIDataMan().GetDataList<UIDataDailyTaskConf>(UIDataType.DailyTaskConf);
        }
        return msLstDailyTaskConf;
    }
    private static List<UIDataDailyTaskConf> msLstDailyTaskConf = null;

    /// <summary>
    /// BountyTaskFake and BountyTask are separate tables with separate caches; filling one does not
    /// fill the other.
    /// </summary>
    public static List<UIDataBountyTaskFake> GetLstBountyTaskFake() {
        if (msLstBountyTaskFake == null) {
            msLstBountyTaskFake = UEGlobal.GetUIDataMan().GetDataList<UIDataBountyTaskFake>(UIDataType.BountyTaskFake);
        }
        return msLstBountyTaskFake;
    }
    private static List<UIDataBountyTaskFake> msLstBountyTaskFake = null;

    public static List<UIDataTitle> GetLstTitle() {
        if (msLstTitle == null) {
            msLstTitle = UEGlobal.GetUIDataMan().GetDataList<UIDataTitle>(UIDataType.Title);
        }
        return msLstTitle;
    }
    private static List<UIDataTitle> msLstTitle = null;

    public static List<UIDataLevelInterval> GetLstLevelInterval() {
        if (msLstLevelInterval == null) {
            msLstLevelInterval = UEGlobal.GetUIDataMan().GetDataList<UIDataLevelInterval>(UIDataType.LevelInterval);
        }
        return msLstLevelInterval;
    }
    private static List<UIDataLevelInterval> msLstLevelInterval = null;

    public static List<UIDataBountyTask> GetLstBountyTask() {
        if (msLstBountyTask == null) {
            msLstBountyTask = UEGlobal.GetUIDataMan().GetDataList<UIDataBountyTask>(UIDataType.BountyTask);
        }
        return msLstBountyTask;
    }
    private static List<UIDataBountyTask> msLstBountyTask = null;

    public static List<UIDataArena3v3Title> GetLstArena3v3Title() {
        if (msLstArena3v3Title == null) {
            msLstArena3v3Title = UEGlobal.GetUIDataMan().GetDataList<UIDataArena3v3Title>(UIDataType.Arena3v3Title);
        }
        return msLstArena3v3Title;
    }
    private static List<UIDataArena3v3Title> msLstArena3v3Title = null;

    public static List<UIDataAward3v3Main> GetLstAward3v3Main() {
        if (msLstAward3v3Main == null) {
            msLstAward3v3Main = UEGlobal.GetUIDataMan().GetDataList<UIDataAward3v3Main>(UIDataType.Award3v3Main);
        }
        return msLstAward3v3Main;
    }
    private static List<UIDataAward3v3Main> msLstAward3v3Main = null;

    public static List<UIDataAuctionType> GetLstAuctionType() {
        if (msLstAuctionType == null) {
            msLstAuctionType = UEGlobal.GetUIDataMan().GetDataList<UIDataAuctionType>(UIDataType.AuctionType);
        }
        return msLstAuctionType;
    }
    private static List<UIDataAuctionType> msLstAuctionType = null;

    public static List<UIDataDungeonPrize> GetLstDungeonPrize() {
        if (msLstDungeonPrize == null) {
            msLstDungeonPrize = UEGlobal.GetUIDataMan().GetDataList<UIDataDungeonPrize>(UIDataType.DungeonPrize);
        }
        return msLstDungeonPrize;
    }
    private static List<UIDataDungeonPrize> msLstDungeonPrize = null;

    public static List<UIDataIvtrItem> GetLstIvtrItem() {
        if (msLstIvtrItem == null) {
            msLstIvtrItem = UEGlobal.GetUIDataMan().GetDataList<UIDataIvtrItem>(UIDataType.IvtrItem);
        }
        return msLstIvtrItem;
    }
    private static List<UIDataIvtrItem> msLstIvtrItem = null;

    public static List<UIDataExchange> GetLstExchange() {
        if (msLstExchange == null) {
            msLstExchange = UEGlobal.GetUIDataMan().GetDataList<UIDataExchange>(UIDataType.Exchange);
        }
        return msLstExchange;
    }
    private static List<UIDataExchange> msLstExchange = null;

    public static List<UIDataLeaguePower> GetLstLeaguePower() {
        if (msLstLeaguePower == null) {
            msLstLeaguePower = UEGlobal.GetUIDataMan().GetDataList<UIDataLeaguePower>(UIDataType.LeaguePower);
        }
        return msLstLeaguePower;
    }
    private static List<UIDataLeaguePower> msLstLeaguePower = null;

    public static List<UIDataGradeUp> GetLstGradeUp() {
        if (msLstGradeUp == null) {
            msLstGradeUp = UEGlobal.GetUIDataMan().GetDataList<UIDataGradeUp>(UIDataType.GradeUp);
        }
        return msLstGradeUp;
    }
    private static List<UIDataGradeUp> msLstGradeUp = null;

    /// <summary>
    /// Loading, LoadingWeight and LoadingTip are three separate tables; only the tip table is
    /// reshaped before caching.
    /// </summary>
    public static List<UIDataLoading> GetLstLoading() {
        if (msLstLoading == null) {
            msLstLoading = UEGlobal.GetUIDataMan().GetDataList<UIDataLoading>(UIDataType.Loading);
        }
        return msLstLoading;
    }
    private static List<UIDataLoading> msLstLoading = null;

    public static List<UIDataLoadingWeight> GetLstLoadingWeight() {
        if (msLstLoadingWeight == null) {
            msLstLoadingWeight = UEGlobal.GetUIDataMan().GetDataList<UIDataLoadingWeight>(UIDataType.LoadingWeight);
        }
        return msLstLoadingWeight;
    }
    private static List<UIDataLoadingWeight> msLstLoadingWeight = null;

    /// <summary>
    /// Groups loading tips by their img value, keeping table order inside each group; e.g. rows
    /// (img 1, "a"), (img 2, "b"), (img 1, "c") give {1: ["a", "c"], 2: ["b"]}.
    /// </summary>
    public static Dictionary<int, List<string>> GetLstLoadingTip() {
        if (msLstLoadingTip == null) {
            // The dictionary is assigned before the table is read, so a null table leaves an empty
            // dictionary cached and later calls return it without fetching again.
            msLstLoadingTip = new Dictionary<int, List<string>>();
            // The raw tip rows are not cached; only the grouped dictionary is kept.
            List<UIDataLoadingTip> lstData = UEGlobal.GetUIDataMan().GetDataList<UIDataLoadingTip>(UIDataType.LoadingTip);
            if (lstData != null) {
                for (int i = 0; i < lstData.Count; i++) {
                    int index = lstData[i].img;
                    string tip = lstData[i].Tip;
                    // The first row seen for an img creates its list, so the indexer on the next
                    // line only runs for keys already added.
                    if (msLstLoadingTip.ContainsKey(index)) {
                        msLstLoadingTip[index].Add(tip);
                    }
                    else {
                        List<string> lst = new List<string>();
                        lst.Add(tip);
                        msLstLoadingTip.Add(index, lst);
                    }
                }
            }
        }
        return msLstLoadingTip;
    }
    /// <summary>
    /// Maps an img value to every tip text that shares it.
    /// </summary>
    private static Dictionary<int, List<string>> msLstLoadingTip = null;

    public static List<UIDataRank> GetLstRank() {
        if (msLstRank == null) {
            msLstRank = UEGlobal.GetUIDataMan().GetDataList<UIDataRank>(UIDataType.Rank);
        }
        return msLstRank;
    }
    private static List<UIDataRank> msLstRank = null;

    public static List<UIDataSwitchProf> GetLstSwitchProf() {
        if (msLstSwitchProf == null) {
            msLstSwitchProf = UEGlobal.GetUIDataMan().GetDataList<UIDataSwitchProf>(UIDataType.SwitchProf);
        }
        return msLstSwitchProf;
    }
    private static List<UIDataSwitchProf> msLstSwitchProf = null;

    public static List<UIDataUnLock> GetLstUnLock() {
        if (msLstUnLock == null) {
            msLstUnLock = UEGlobal.GetUIDataMan().GetDataList<UIDataUnLock>(UIDataType.UnLock);
        }
        return msLstUnLock;
    }
    private static List<UIDataUnLock> msLstUnLock = null;

    public static List<UIDataWelfare> GetLstWelfare() {
        if (msLstWelfare == null) {
            msLstWelfare = UEGlobal.GetUIDataMan().GetDataList<UIDataWelfare>(UIDataType.Welfare);
        }
        return msLstWelfare;
    }
    private static List<UIDataWelfare> msLstWelfare = null;

    public static List<UIDataBatchAward> GetLstBatchAward() {
        if (msLstBatchAward == null) {
            msLstBatchAward = UEGlobal.GetUIDataMan().GetDataList<UIDataBatchAward>(UIDataType.BatchAward);
        }
        return msLstBatchAward;
    }
    private static List<UIDataBatchAward> msLstBatchAward = null;

    public static List<UIDataActivityAwardTempl> GetLstActivityAwardTempl() {
        if (msLstActivityAwardTempl == null) {
            msLstActivityAwardTempl = UEGlobal.GetUIDataMan().GetDataList<UIDataActivityAwardTempl>(UIDataType.ActivityAwardTempl);
        }
        return msLstActivityAwardTempl;
    }
    private static List<UIDataActivityAwardTempl> msLstActivityAwardTempl = null;

    public static List<UIDataGeneralLimit> GetLstGeneralLimit() {
        if (msLstGeneralLimit == null) {
            msLstGeneralLimit = UEGlobal.GetUIDataMan().GetDataList<UIDataGeneralLimit>(UIDataType.GeneralLimit);
        }
        return msLstGeneralLimit;
    }
    private static List<UIDataGeneralLimit> msLstGeneralLimit = null;

    /// <summary>
    /// Looks up one GeneralLimit row by id on every call and does not use the msLstGeneralLimit
    /// cache. It returns null when the manager is null, and the as cast also gives null when
    /// GetData returns null or an object that is not a UIDataGeneralLimit.
    /// </summary>
    public static UIDataGeneralLimit GetGeneralLimit(int id)
    {
        if (UEGlobal.GetUIDataMan() != null)
        {
            return UEGlobal.GetUIDataMan().GetData( UIDataType.GeneralLimit, id ) as UIDataGeneralLimit;
        }
        return null;
    }

    /// <summary>
    /// The key for this table is UIDataType.VIP, in upper case.
    /// </summary>
    public static List<UIDataVip> GetLstVip() {
        if (msLstVip == null) {
            msLstVip = UEGlobal.GetUIDataMan().GetDataList<UIDataVip>(UIDataType.VIP);
        }
        return msLstVip;
    }
    private static List<UIDataVip> msLstVip = null;

    /// <summary>
    /// Uses GetDataLists, so the cached value is a list of lists of dungeon rows rather than a flat
    /// list.
    /// </summary>
    public static List<List<UIDataDungeon>> GetLstDungeons() {
        if (LstsDungeon == null) {
            LstsDungeon = UEGlobal.GetUIDataMan().GetDataLists<UIDataDungeon>(UIDataType.Dungeon);
        }
        return LstsDungeon;
    }
    /// <summary>
    /// Named without the ms prefix, but cached and tested the same way as the other fields.
    /// </summary>
    private static List<List<UIDataDungeon>> LstsDungeon = null;
    /// <summary>
    /// Cached in LstsFeederTask, which holds a flat list from GetDataList despite its plural
    /// prefix.
    /// </summary>
    public static List<UIDataFeederTask> GetLstFeederTask() {
        if (LstsFeederTask == null) {
            LstsFeederTask = UEGlobal.GetUIDataMan().GetDataList<UIDataFeederTask>(UIDataType.FeederTask);
        }
        return LstsFeederTask;
    }
    private static List<UIDataFeederTask> LstsFeederTask = null;

    public static List<UIDataChaosWar> GetLstChaosWar() {
        if (msLstChaosWar == null) {
            msLstChaosWar = UEGlobal.GetUIDataMan().GetDataList<UIDataChaosWar>(UIDataType.ChaosWar);
        }
        return msLstChaosWar;
    }
    private static List<UIDataChaosWar> msLstChaosWar = null;

    public static List<UIDataWhatsNew> GetLstWhatsNew() {
        if (msLstWhatsNew == null) {
            msLstWhatsNew = UEGlobal.GetUIDataMan().GetDataList<UIDataWhatsNew>(UIDataType.WhatsNew);
        }
        return msLstWhatsNew;
    }
    private static List<UIDataWhatsNew> msLstWhatsNew = null;

    public static List<UIDataEquipRefinePreview> GetLstEquipRefinePreview() {
        if (msLstEquipRefinePreview == null) {
            msLstEquipRefinePreview = UEGlobal.GetUIDataMan().GetDataList<UIDataEquipRefinePreview>(UIDataType.EquipRefinePreview);
        }
        return msLstEquipRefinePreview;
    }
    private static List<UIDataEquipRefinePreview> msLstEquipRefinePreview = null;

    public static List<UIDataMarriageInfo> GetLstMarriageInfo() {
        if (msLstMarriageInfo == null) {
            msLstMarriageInfo = UEGlobal.GetUIDataMan().GetDataList<UIDataMarriageInfo>(UIDataType.MarriageInfo);
        }
        return msLstMarriageInfo;
    }
    private static List<UIDataMarriageInfo> msLstMarriageInfo = null;

    public static List<UIDataAutoMatch> GetLstAutoMatch()
    {
        if (msLstAutoMatch == null)
        {
            // The key is UIDataType.OneKeyAutoMatch; the row class and the key need not share a
            // name.
            msLstAutoMatch = UEGlobal.GetUIDataMan().GetDataList<UIDataAutoMatch>(UIDataType.OneKeyAutoMatch);
        }
        return msLstAutoMatch;
    }
    private static List<UIDataAutoMatch> msLstAutoMatch = null;

    public static List<UIDataCampBattleMapPoint> GetLstCampBattleMapPoint()
    {
        if (msLstCampBattleMapPoint == null)
        {
            msLstCampBattleMapPoint = UEGlobal.GetUIDataMan().GetDataList<UIDataCampBattleMapPoint>(UIDataType.CampBattleMapPoint);
        }
        return msLstCampBattleMapPoint;
    }
    private static List<UIDataCampBattleMapPoint> msLstCampBattleMapPoint = null;

    public static List<UIDataAutoReBornForbid> GetLstAutoReborn()
    {
        if (msLstAutoReborn == null)
        {
            // Reads rows of UIDataAutoReBornForbid; the getter and its field are named AutoReborn.
            msLstAutoReborn = UEGlobal.GetUIDataMan().GetDataList<UIDataAutoReBornForbid>(UIDataType.AutoReBornForbid);
        }
        return msLstAutoReborn;
    }
    private static List<UIDataAutoReBornForbid> msLstAutoReborn = null;

    public static List<UIDataHomeLandObj> GetLstHomeObj()
    {
        if (msLstHomeObj == null)
        {
            // Each row is a UIDataHomeLandObj, read in the column order of that class's ReadData.
            msLstHomeObj = UEGlobal.GetUIDataMan().GetDataList<UIDataHomeLandObj>(UIDataType.HomeLandObj);
        }
        return msLstHomeObj;
    }
    private static List<UIDataHomeLandObj> msLstHomeObj = null;

    public static List<UIDataHomeFurniture> GetLstHomeFurniture()
    {
        if (msLstHomeFurniture == null)
        {
            msLstHomeFurniture = UEGlobal.GetUIDataMan().GetDataList<UIDataHomeFurniture>(UIDataType.HomeFurniture);
        }
        return msLstHomeFurniture;
    }
    private static List<UIDataHomeFurniture> msLstHomeFurniture = null;

    public static List<UIDataBuyBack> GetLstBuyBackTempl()
    {
        if (msLstBuyBackTempl == null)
        {
            // The key is UIDataType.BuyBack; the Templ suffix appears only in the method and field
            // names.
            msLstBuyBackTempl = UEGlobal.GetUIDataMan().GetDataList<UIDataBuyBack>(UIDataType.BuyBack);
        }
        return msLstBuyBackTempl;
    }
    private static List<UIDataBuyBack> msLstBuyBackTempl = null;
    
    public static List<UIDataHorcrux> GetLstHorcrux()
    {
        if (msLstHorcrux == null)
        {
            msLstHorcrux = UEGlobal.GetUIDataMan().GetDataList<UIDataHorcrux>(UIDataType.Horcrux);
        }
        return msLstHorcrux;
    }
    private static List<UIDataHorcrux> msLstHorcrux = null;

    //1.39  家园系统
    public static List<UIDataHomeFurnitureSuit> GetLstHomeFurnitureSuit()
    {
        // Same lazy pattern: a null result leaves the field null, so the next call fetches again.
        if (msLstHomeFurnitureSuit == null)
        {
           msLstHomeFurnitureSuit = UEGlobal.GetUIDataMan().GetDataList<UIDataHomeFurnitureSuit>(UIDataType.HomeFurnitureSuit);
        }
        return msLstHomeFurnitureSuit;
    }
    private static List<UIDataHomeFurnitureSuit> msLstHomeFurnitureSuit = null;

    public static List<UIDataHomeFurnitureUpgrade> GetLstHomeFurnitureUpgrade()
    {
        if (msLstHomeFurnitureUpgrade == null)
        {
            // This last getter works like the rest: the first non-null list is kept and returned
            // from then on.
            msLstHomeFurnitureUpgrade = UEGlobal.GetUIDataMan().GetDataList<UIDataHomeFurnitureUpgrade>(UIDataType.HomeFurnitureUpgrade);
        }
        return msLstHomeFurnitureUpgrade;
    }
    private static List<UIDataHomeFurnitureUpgrade> msLstHomeFurnitureUpgrade = null;
}
