/*
 * Client-side model of one player character. It holds server-synced stats, state bits and
 * appearance IDs, and builds engine entities from them: the body, a whole-body replacement model,
 * a mount, a path-move vehicle and wings. Most appearance requests only record a pending value:
 * new skin, equipment mask, candidate mount, wing, servant, bind buddy or shape. Tick applies each
 * one once the body entity reports the needed resource ready, and the load callbacks then attach
 * parts and refresh visibility and buff visuals. PlayAction and GetActiveEntity send animations to
 * whichever entity currently stands for the player. Position, direction and actions are passed on
 * to hug partners and multi-mount passengers, and Release tears down bindings, companions, effect
 * textures and every entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UEngine;
public class UEPlayer : UEObject {
    public UEPlayerMan PlayerMan { get; set; }
    public long CID { get; set; }
    public string Name { get; set; }
    public int RenameTime { get; set; }
    public int Gender { get; set; }
    public int Profession { get; set; }
    public int Branch { get; set; }
    /// <summary>
    /// Equipment template IDs currently shown on the model, one slot per BODY_PART_TYPE value below
    /// BODY_PART_MAX. ShowEquipments copies the applied array into it, and TestCheckHaveWeapon
    /// reads the weapon slot.
    /// </summary>
    public uint[] Equips = new uint[(int)(BODY_PART_TYPE.BODY_PART_MAX)];
    public uint SkinID { get; protected set; }
    public int CurShownEffectLvl { get; protected set; }
    public int ServerEffectLvl { get; protected set; }
    /// <summary>
    /// GetReputaionByIndex reads this array with the ReputationIndex value cast to int, so every
    /// index value used there must stay below 64.
    /// </summary>
    public int[] Reputation = new int[64];
    public byte[] ReputationFlag = new byte[8];
    public ulong States { get; set; }
    /// <summary>
    /// The setter goes through the virtual SetCampMask, which derived classes may override. The
    /// getter returns the stored field directly, so an override that does not store the value
    /// leaves the getter unchanged.
    /// </summary>
    public uint CampMask {
        get { return mCampMask; }
        set { SetCampMask(value); }
    }
    public bool isInvader() {
        return DoHaveState((ulong)ObjectState.STATE_INVADER);
    }
    /// <summary>
    /// Returns true when any bit of objState is also set in States. A mask with several bits
    /// therefore tests for at least one of them, not all.
    /// </summary>
    public bool DoHaveState(ulong objState) {
        return ((States & objState) != 0);
    }
    public UENetDef.BATTLE_CAMP BattleCamp { get; set; }
    public int Level { get; set; }
    public int PKLevel { get; set; }
    public int PKValue { get; set; }
    public int CurHP { get; set; }
    public int CurMP { get; set; }
    public int MaxHP { get; set; }
    public int MaxMP { get; set; }
    public int AtkType { get; set; }
    public int CombatVal { get; set; }
    public int FightPower { get; set; }
    public bool InSanctuary { get; set; }
    public bool InFreePVP { get; set; }
    public int Achievement { get; set; }
    public UEPlayerDef.MARRIAGE_STATE MarriageState { get; set; }
    public long SpouseId { get; set; }
    public bool Fighting { get; set; }
    public BelraVex.UEActorEntity PlayerEntity { get; set; }
    public bool IsPlayerEntitySet { get; set; }
    public BelraVex.UEActorEntity MountEntity { get; set; }
    public BelraVex.UEActorEntity ChangedEntity { get; set; }
    public BelraVex.UEActorEntity PathMoveEntity { get; set; }
    public BelraVex.UEActorEntity WingEntity { get; set; }
    public UETeam Team { get; set; }
    private LEAGUE_CASTES mLeagueCaste;
    /// <summary>
    /// The change hook runs only when the new caste differs from the stored one, so assigning the
    /// same caste repeatedly triggers it at most once.
    /// </summary>
    public LEAGUE_CASTES LeagueCaste {
        get { return mLeagueCaste; }
        set {
            if (mLeagueCaste != value) {
                mLeagueCaste = value;
                OnPlayerLeagueCasteChanged();
            }
        }
    }
    public BODY_TRANSFORM_CONFIG ChangedShapeConf { get; private set; }
    /// <summary>
    /// Shape template ID requested by ChangeShape. Tick loads the whole-body model or applies the
    /// simple shape once the body entity is ready, then sets this back to 0.
    /// </summary>
    protected uint mShapeTidToChange;
    protected uint mEquipCRC = 0;
    /// <summary>
    /// Equipment waiting to be shown. Any nonzero mNewEquipMask tells Tick to pass mNewEquips to
    /// ShowEquipments after the skin is ready, and the mask is then cleared. HorcruxId sets bit 0
    /// and SimpleChangeShape sets every bit.
    /// </summary>
    protected uint[] mNewEquips = new uint[(int)(BODY_PART_TYPE.BODY_PART_MAX)];
    protected uint mNewEquipMask = 0;
    /// <summary>
    /// Skin template waiting to be shown. Tick hands it to ShowSkin together with the current shape
    /// config once the entity is ready, then resets it to 0.
    /// </summary>
    protected uint mNewSkinID = 0;
    /// <summary>
    /// Skin currently displayed because a simple shape transform supplies its own skin_id. It is 0
    /// while the player's own skin is displayed; ShowSkin uses it to know when to restore the real
    /// skin.
    /// </summary>
    protected uint mSimpleChangeShowSkin = 0;
    protected uint mHorcruxId = 0;
    /// <summary>
    /// Weapon template and horcrux actually attached right now. ShowEquipments compares against
    /// them to avoid re-attaching the same model, and sets the other one to 0 whenever it switches
    /// between a weapon and a horcrux.
    /// </summary>
    protected uint mCurShowWeapon = 0;
    protected uint mCurShowHorcrux = 0;
    public List<byte> BuffVisualStates { get; set; }
    public Dictionary<int, BuffVisualGFX> DictBuffVisual { get; set; }
    public CURE_RELATE_PARAM CureParam { get; set; }
    public GATHER_PARAM GatherParam { get; set; }
    protected List<BuffInfo> mLstBuffInfo;
    public BelraVex.AABB PlayerAABB { get; set; }
    public uint PathMoveTID { get; set; }
    public int PathMoveIndex { get; set; }
    public float PathMoveLean { get; set; }
    public float PathMovePushPitch { get; set; }
    /// <summary>
    /// Set only by SetPathMoveModel. Type 1 loads the path-move model into ChangedEntity as a full
    /// replacement, type 2 loads it into PathMoveEntity with the player attached, and any other
    /// value or an empty path loads nothing.
    /// </summary>
    protected int mPathMoveModelType = 0;
    protected string mPathMoveModelPath;
    protected bool mPathMoveChangeShape = false;
    /// <summary>
    /// Last special path-move action played. PlaySpecialPathMoveAction ignores a request equal to
    /// it, and StartPathMoveActions or SetPathMove reset it to SPECIAL_PM_NONE so the next request
    /// plays again.
    /// </summary>
    protected BelraVex.SPECIAL_MOVE mSpeicalPathMoveFlag = BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
    protected UECounter mCntPathMoveFlyAct = null;
    protected UEPlayerDef.PLAYER_ACTION mLastPathMoveAct = UEPlayerDef.PLAYER_ACTION.ACT_INVALID;
    protected uint mCampMask;
    protected UELeague mLeague;
    protected UECounter effectCnt;
    public int PathMoveType { get; protected set; }
    public List<BuffInfo> LstBuffInfo {
        get { return mLstBuffInfo; }
    }
	public UEBezierWalker PathMoveWalker { get; private set; }
    public UEServant Servant { get; protected set; }
    public UEFollowing Following { get; protected set; }
    /// <summary>
    /// Pending hug role and partner written by StartHug. Tick keeps calling BindBuddy with
    /// mCandBindBuddyID every frame until it returns true, then clears both.
    /// </summary>
    protected UEPlayerDef.BIND_MODE mCandBindMode = UEPlayerDef.BIND_MODE.BIND_NONE;    
    public UEPlayerDef.BIND_MODE BindMode { get; set; }
    protected long mCandBindBuddyID = 0;
    public long BindBuddyID { get; set; }
    /// <summary>
    /// mCandServantShapeID is consumed by Tick to build or replace the servant once the skin is
    /// ready. mServServantShapeID keeps the last value passed to SetServant and is what
    /// GetServServantShapeID reports.
    /// </summary>
    protected uint mCandServantShapeID = 0;
    protected uint mServServantShapeID = 0;
    public bool isFirstAchievementSyn { get; set; }


    public UEPlayer.DUEL_INFO DuelInfo { get; set; }

    public enum DUEL_SPEAK_TYPE
    {
        DUEL_REQUEST,
        DUEL_ACCEPT,
        DUEL_WIN,
        DUEL_LOSE,
        DUEL_DRAW,
    }

	public class DUEL_INFO
	{
        public enum DUEL_STATE
        {
            STATE_NONE,       //未进行决斗
            STATE_PREPARE,    //决斗准备中
            STATE_IN_DUEL  //正在决斗
        };
        public DUEL_STATE DuelState;
	    public long DuelTarget;
	    public int DuelTimeCnt;
	    public DUEL_INFO() {}
	    /// <summary>
	    /// Returns the record to the no-duel state with target 0 and a zero time count.
	    /// </summary>
	    public void Reset()
	    {
            DuelState = DUEL_INFO.DUEL_STATE.STATE_NONE;
            DuelTarget = 0;
            DuelTimeCnt = 0;
	    }
	}

    /// <summary>
    /// Changing the horcrux sets bit 0 of mNewEquipMask. Tick then calls ShowEquipments again,
    /// where a nonzero horcrux replaces the equipped weapon model whenever a weapon is equipped.
    /// </summary>
    public uint HorcruxId {
        get { return mHorcruxId; }
        set {
            if (mHorcruxId != value) {
                mHorcruxId = value;
                mNewEquipMask |= 1u;
            }
        }
    }
    public UECounter CntOutOfFighting { get; set; }
    public uint MountID { get; private set; }
    /// <summary>
    /// Mount requested by RideMountController. Tick loads its model once the skin is ready and then
    /// resets this to 0, while MountID keeps the requested ID.
    /// </summary>
    private uint mCandidateMountID = 0;
    public bool mRideOnInSight = false;
    /// <summary>
    /// CID of the player whose mount this player shares, or 0 when none. A leader holds its own CID
    /// here, written in Tick when its first passenger joins.
    /// </summary>
    public long MultiMountLeader = 0;
    /// <summary>
    /// Seat index used to pick the hanger and bone names for this player on a multi-seat mount. The
    /// leader sits in seat 0.
    /// </summary>
    public int MultiMountPos = 0;
    /// <summary>
    /// Filled only on the leader: seat index to passenger CID. Passengers add themselves in Tick
    /// and remove themselves in GetOffMountTaker.
    /// </summary>
    public Dictionary<int, long> MultiMountTakers = new Dictionary<int, long>();
    /// <summary>
    /// Set by RideMountTaker. Tick keeps retrying each frame until the leader's mount entity is
    /// loaded, then attaches this player and clears it.
    /// </summary>
    private bool mCandidateMultiMount = false;
    public uint CurShowWingID { get; set; }
    public uint WingID { get; set; }
    /// <summary>
    /// Wing waiting for the skin to be ready. Tick then calls LoadWingModel with it and resets it
    /// to 0.
    /// </summary>
    public uint mCandidateWingID = 0;
    /// <summary>
    /// Drives the wing's show and hide cycle in Tick. Its period is (show_time + hide_time) * 1000,
    /// or three times that while fighting.
    /// </summary>
    public UECounter WingCounter;
    public bool WingFadeIn = false;
    public bool WingFadeOut = false;
    public UETitleInfo mTitleInfo { get; set; }
    
    //以下为玩家祝福效果对象
    public uint Flowers { get; set; }
    public byte HelpSacrificeTime { get; set; } //剩余献花次数。
    /// <summary>
    /// Set whenever weapons are reattached or the effect level changes. Tick builds the enhancement
    /// effect and clears this only after a pass in which the weapon attachers are found.
    /// </summary>
    private bool isLoadingEffect = false;
    protected BelraVex.UEEffect weaponEnhanceEffectL = null;
    protected BelraVex.UEEffect weaponEnhanceEffectR = null;
    /// <summary>
    /// Resource names of the textures currently requested for the weapon effect. ShowWeaponEffect
    /// compares against them so an unchanged texture is not released and requested again, and
    /// Release frees both.
    /// </summary>
    protected string weaponEffectTexResName = string.Empty;
    protected string weaponDistortTexResName = string.Empty;
    protected Texture weaponEffectTex = null;
    protected Texture weaponDistortTex = null;
    /// <summary>
    /// Set per hand by SetWeaponFinished when an attachment load callback names that hanger, and
    /// cleared when a new weapon is attached. IsWeaponLoaded checks both for profession 2 and only
    /// the right hand otherwise.
    /// </summary>
    protected bool LeftWeaponLoaded = false;
    protected bool RightweaponLoaded = false;
    /// <summary>
    /// Which home furniture and which hang point the player is using. A negative value in either
    /// field means no interaction.
    /// </summary>
    public class FurnitureInteract
    {
        public int furnitureId;
        public int hangInteractId;
        public FurnitureInteract()
        {
        }
        public void Reset()
        {
            furnitureId = -1;
            hangInteractId = -1;
        }
        public bool isInFurnitureInteraction()
        {
            return furnitureId >= 0 && hangInteractId >= 0;
        }
    }
    public FurnitureInteract furnitureInteract { get; set; }

    public UEPlayer(UEPlayerMan manager) {
        ClassID = UEObject.OBJECT_CLASS.OCID_PLAYER;
        PlayerMan = manager;
        DictBuffVisual = new Dictionary<int, BuffVisualGFX>();
        CureParam = new CURE_RELATE_PARAM();
        GatherParam = new GATHER_PARAM();
        mLstBuffInfo = new List<BuffInfo>();
        BuffVisualStates = new List<byte>();
        PlayerAABB = new BelraVex.AABB();
        PlayerAABB.Center = Vector3.zero;
        // The box center is kept at the player's position plus the y extent (0.9) straight up;
        // SetPos recomputes it on every move.
        PlayerAABB.Extents = new Vector3(0.2f, 0.9f, 0.2f);
        DieInSight = false;
        PathMoveWalker = new UEBezierWalker();
        mCntPathMoveFlyAct = new UECounter();
        // The fly-action counter gets a period of 3000 in the same unit as the deltime Tick
        // receives, where other periods are seconds times 1000.
        mCntPathMoveFlyAct.period = 3000;
        mCntPathMoveFlyAct.Reset(false);
        mLastPathMoveAct = UEPlayerDef.PLAYER_ACTION.ACT_INVALID;
        CampMask = 3;
        BattleCamp = UENetDef.BATTLE_CAMP.NONE;
        isFirstAchievementSyn = true;
        mSpeicalPathMoveFlag = BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
        WingCounter = new UECounter();
        // The default check period is 5000 unless the system-setting config provides
        // playerEffectCheckPeriod. The counter starts paused, PlaySkillAction unpauses it, Tick
        // advances it until full, and CanShowSkillEffect requires it to be full for other players
        // on low-level devices.
        uint effectCheckPeriod = 5000;
        UESystemSettingConfig settingConfig = UEXmlConfigMan.GetInstance().GetConfig<UESystemSettingConfig>(UEXmlConfigMan.ConfigType.SystemSetting);
        if (settingConfig != null) {
            effectCheckPeriod = (uint)settingConfig.mLowLevelSetting.playerEffectCheckPeriod;
        }
        effectCnt = new UECounter();
        effectCnt.period = effectCheckPeriod;
        effectCnt.pause = true;
        effectCnt.Reset(false);
        CntOutOfFighting = new UECounter();
        CntOutOfFighting.period = 7000;
        CntOutOfFighting.Reset(false);
        CntOutOfFighting.pause = true;
        IsPlayerEntitySet = false;
        MarriageState = UEPlayerDef.MARRIAGE_STATE.SINGLE;
        SpouseId = 0;
        DuelInfo = new DUEL_INFO();
        // Resetting sets both ids to -1, so a new player starts outside any furniture interaction.
        furnitureInteract = new FurnitureInteract();
        furnitureInteract.Reset();
    }

    public bool TestCheckHaveSkin() {
        // A pending skin counts as well, so the check is true between SetNewSkin and the Tick that
        // applies it.
        return (SkinID > 0 || mNewSkinID != 0);
    }
    public bool TestCheckHaveWeapon() {
        // A weapon counts as present when the shown slot holds one, or when a pending equipment
        // update is flagged and its weapon slot is nonzero.
        return (Equips[(int)(BODY_PART_TYPE.BODY_PART_WEAPON)] > 0
            || (mNewEquipMask > 0 && mNewEquips[(int)(BODY_PART_TYPE.BODY_PART_WEAPON)] != 0));
    }
    public bool TestCheckHaveMount() {
        return (MountID > 0 || mCandidateMountID != 0);
    }
    public virtual bool IsMoving() { return false; }

	public virtual bool ShouldPlayFightingAction()
	{
		return Fighting;
	}

    public bool IsPathMoving() {
        return (DoHaveState((ulong)ObjectState.STATE_PATHMOVE));
    }

    //结束家园内互动
    public void EndFurnitureInteraction() {
        // When the furniture object is found with an interaction and an entity, the method
        // detaches the player from the hang point and turns them using that point's ending face
        // direction. It frees the point, plays the furniture's ending action, resets the record,
        // returns the body under the player's transform and stops the move layer.
        UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
        if (furnitureMan != null) {
            UEHomeFurnitureObjBase furnitureObj = furnitureMan.GetFurnitureObj(furnitureInteract.furnitureId);
            if (furnitureObj != null && furnitureObj.InteractOperate != null && furnitureObj.GetActiveEntity(false) != null) {
                // The hanger name is looked up by hangInteractId, so the record must still hold
                // the point being left; it is reset only afterwards.
                furnitureObj.GetActiveEntity(false).DettachEntityHanger(BelraVex.UEModelBoneDef.HomeFurnitureHanger[furnitureInteract.hangInteractId]);//解除附加体
                UEInteractFurnitureActionOperate.FURNITTURE_HANG_POINT_INTERACT hang = furnitureObj.InteractOperate.GetFurnitureHang(furnitureInteract.hangInteractId);
                if (hang != null && hang.interactTransform != null) {      //设定角色面朝向
                    // An end_face_to of 0 faces along the hang point's right axis; any other value
                    // faces the opposite way.
                    if (hang.end_face_to == 0) {
                        SetDir(hang.interactTransform.right);
                    } else {
                        SetDir(-hang.interactTransform.right);
                    }
                    hang.isUsingPlayerId = 0;
                    furnitureObj.PlayAction(hang.ending_operation, false, false, 0, 1f);
                }
                furnitureInteract.Reset();      //废除交互节点
                if (PlayerEntity != null) {
                    PlayerEntity.Parent = ObjTransform;
                }
                StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);//停止上层动作，特殊处理。
            }
        }
        // This runs even when the furniture manager or object is missing, so the standby layer is
        // always recovered.
        if (PlayerEntity != null) {
            PlayerEntity.RecoverChannelActionForce(BelraVex.UEACTIONLAYER.STANDBY_LAYER);
        }
    }
    //多人坐骑
    public bool isRidingMultiMountWithOther(){
        // Looks up the leader named by MultiMountLeader. The result is true only if that leader is
        // mounted with a loaded mount entity, has at least one registered passenger, and rides a
        // mount the host mount manager calls multi-seat. A leader with no passengers yet returns
        // false.
        UEPlayer mountleader = UEGlobal.GetPlayer(MultiMountLeader);
        //多人坐骑设定，对方主人不存在或未乗坐坐骑或非多人坐骑时，返回否
        if (mountleader != null && mountleader.MountID > 0 && mountleader.MountEntity != null && mountleader.MountEntity.IsLoaded() && mountleader.MultiMountTakers.Count > 0) {
            UEHostMount mountMan = UEGlobal.GetHostMount();
            if (mountMan != null) {
                if (mountMan.isMountMulti(mountleader.MountID))
                    return true;
            }
        }
        return false;
    }
    public bool isMultiMountLeader() {
        // Leader and passenger are told apart only by whether MultiMountLeader equals this
        // player's own CID.
        if (isRidingMultiMountWithOther() && MultiMountLeader == CID)
            return true;
        return false;
    }
    public bool isMultiMountTaker() {
        if (isRidingMultiMountWithOther() && MultiMountLeader != CID)
            return true;
        return false;
    }

    public List<UEPlayer> GetMultiMountPlayerList(bool withLeader = true) {
        // Only a multi-mount leader returns players; for anyone else the list is empty. Passengers
        // that PlayerMan cannot find are skipped, and the leader's own CID is kept only when
        // withLeader is true.
        List<UEPlayer> retList = new List<UEPlayer>();
        if (isMultiMountLeader()) {
            var iter = MultiMountTakers.GetEnumerator();
            while (iter.MoveNext()) {
                if (iter.Current.Value != CID || withLeader) {
                    UEPlayer player = (PlayerMan != null) ? PlayerMan.GetPlayer(iter.Current.Value) : null;
                    if (player != null)
                        retList.Add(player);
                }
            }
        }
        return retList;
    }

    public void LeaderRemoveBind() {
        // Passengers only, without the leader. Each one is dismounted through
        // MountPetForTaker(false), which also removes its seat from this leader's table, before
        // the leader clears its own multi-mount fields.
        List<UEPlayer> takers = GetMultiMountPlayerList(false);
        for (int i = 0; i < takers.Count; ++i) {
            takers[i].MountPetForTaker(false);
        }
        MultiMountLeader = 0;
        MultiMountPos = 0;
        MultiMountTakers.Clear();
    }
	public virtual UnityEngine.Vector3 GetMoveDir()
	{
		return GetDir();
	}
    public void SetNewSkin(uint skin) {
        mNewSkinID = skin;
    }
    public bool LoadPlayerModel() {
        // Fails without touching entities when no model path exists for this gender and profession
        // pair.
        string pathmodel = UEPlayerUtil.GetPlayerModelPath(Gender, Profession);
        if (string.IsNullOrEmpty(pathmodel)) {
            return false;
        }
        // An existing body entity is reused with the new path instead of being recreated.
        if (PlayerEntity == null) {
            PlayerEntity = BelraVex.BelraVexRoot.Scene.AddActor(pathmodel);
        }
        else {
            PlayerEntity.PathName = pathmodel;
        }

        // Clearing the ready flags makes Tick's skin, equipment, mount and wing steps wait for the
        // new model's callbacks. LoadTime feeds the load-time entry written in
        // OnPlayerModelLoaded.
        ClearResReadyFlag();
        LoadTime = Time.realtimeSinceStartup;
        // The host's body loads at the highest priority and is kept for the game's lifetime; other
        // players load at high priority with scene lifetime.
        if(IsHostPlayer()){
            PlayerEntity.Priority = BelraVex.LOADPRIORITY.HIGHEST;
            PlayerEntity.StayType = BelraVex.ASSET_STAY_TYPE.GAME_LIFE;
        }
        else{
            PlayerEntity.Priority = BelraVex.LOADPRIORITY.HIGH;
            PlayerEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
        }
        PlayerEntity.OnLoadResource = OnPlayerModelLoaded;
        // Skin and attachment models are flagged to be skipped in this load. SetModelSkin and
        // AttachWeapon put them on afterwards.
        PlayerEntity.AddModelSkipFlag(BelraVex.UEMODEL_TYPE.SKIN);
        PlayerEntity.AddModelSkipFlag(BelraVex.UEMODEL_TYPE.ATTACH);
        PlayerEntity.UpdateHeadName = true;
        PlayerEntity.Load();

        return true;
    }
    public bool LoadChangedModel(string modelpath) {
        // Any existing changed entity is deleted and a new one is created, so calling this again
        // with the same path reloads the model. The name string passed to AddActor is replaced by
        // PathName before Load.
        if (string.IsNullOrEmpty(modelpath)) {
            return false;
        }
        if (ChangedEntity != null) {
            BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
        }
        ChangedEntity = BelraVex.BelraVexRoot.Scene.AddActor("PlayerChangedEntity");
        ChangedEntity.OnLoadResource = OnChangedModelLoaded;
        ChangedEntity.PathName = modelpath;        
        ChangedEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
        if (IsHostPlayer()) {
            ChangedEntity.Priority = BelraVex.LOADPRIORITY.HIGHEST;            
        }
        else {
            ChangedEntity.Priority = BelraVex.LOADPRIORITY.HIGH;            
        }
        ChangedEntity.Load();
        return true;
    }
    public bool LoadMountModel(uint tid) {
        // Returns true only when a new mount entity is created and its load started. A missing
        // config or path, or a mount whose model path equals the current one, returns false.
        MOUNT_CONFIG conf = UEDataUtil.GetMountConfig(tid);
        if (conf == null) {
            return false;
        }

        string modelpath = UEGlobal.GetDataMan().GetPathByID(conf.file_model);
        if (string.IsNullOrEmpty(modelpath)) {
            return false;
        }
        if (MountEntity != null) {
            // A different model is detached from the rider hanger before deletion. The same path
            // keeps the current entity, so the method then falls through to return false.
            if (MountEntity.PathName != modelpath) {
                MountEntity.DettachEntityHanger("Rider");
                BelraVex.BelraVexRoot.Scene.DelEntity(MountEntity);
                MountEntity = null;
            }
        }

        if (MountEntity == null) {
            MountEntity = BelraVex.BelraVexRoot.Scene.AddActor(modelpath);
            MountEntity.OnLoadResource = OnMountModelLoaded;
            MountEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
            // The host's mount, and any mount whose config allows more than one rider (link_limit
            // > 1), load at the highest priority.
            if (IsHostPlayer() || conf.link_limit > 1) {
                MountEntity.Priority = BelraVex.LOADPRIORITY.HIGHEST;                
            }
            else{
                MountEntity.Priority = BelraVex.LOADPRIORITY.HIGH;
            }
            MountEntity.Load();
            return true;
        }
        return false;
    }

    public bool LoadWingModel(uint tid) {
        WING_CONFIG conf = UEDataUtil.GetWingConfig(tid);
        // The body entity must exist because the wing is later attached to it and detached from it
        // here.
        if (PlayerEntity == null || conf == null) {
            return false;
        }
        string modelpath = UEGlobal.GetDataMan().GetPathByID(conf.file_model);
        if (string.IsNullOrEmpty(modelpath)) {
            return false;
        }
        if (WingEntity != null) {
            if (WingEntity.PathName != modelpath) {
                PlayerEntity.DettachEntityHanger("Wing");
                BelraVex.BelraVexRoot.Scene.DelEntity(WingEntity);
                WingEntity = null;
            }
        }
        if (WingEntity == null) {
            WingEntity = BelraVex.BelraVexRoot.Scene.AddActor(modelpath);
            WingEntity.OnLoadResource = OnWingModelLoaded;
            // The wing uses the NO_WAITING load type, and OnWingModelLoaded attaches it.
            WingEntity.LoadType = BelraVex.UEENTITY_LOAD_TYPE.NO_WAITING;
            WingEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
            if (IsHostPlayer()) {
                WingEntity.Priority = BelraVex.LOADPRIORITY.HIGHEST;
            }
            else {
                WingEntity.Priority = BelraVex.LOADPRIORITY.HIGH;
            }
            WingEntity.Load();
            return true;
        }
        return false;
    }
    
    public void ShowSkin(uint tidSkin, BODY_TRANSFORM_CONFIG transinfo) {
        // Changes nothing unless the body is loaded; Tick keeps the pending skin until the entity
        // is ready.
        if (PlayerEntity == null || PlayerEntity.Model == null || !PlayerEntity.IsLoaded()) {
            return;
        }
        // A simple transform (transform_type 0) with its own skin_id shows that skin, swapping
        // only when it differs from the shape skin already shown.
        if (transinfo != null && transinfo.transform_type == 0) {
            if (transinfo.skin_id > 0) {
                if (transinfo.skin_id != mSimpleChangeShowSkin) {
                    mSimpleChangeShowSkin = transinfo.skin_id;
                    SetModelSkin(mSimpleChangeShowSkin);
                }
            }
            else {
                // The transform has no skin of its own. The player's skin is restored when a shape
                // skin was showing or when the recorded skin differs.
                if ((mSimpleChangeShowSkin > 0 && mSimpleChangeShowSkin != tidSkin) || SkinID != tidSkin) {
                    SetModelSkin(tidSkin);
                }
                mSimpleChangeShowSkin = 0;
            }
        }
        else if (mSimpleChangeShowSkin > 0) {
            if (mSimpleChangeShowSkin != tidSkin) {
                SetModelSkin(tidSkin);
            }
            mSimpleChangeShowSkin = 0;
        }
        else if (SkinID != tidSkin) {
            SetModelSkin(tidSkin);
        }

        // SkinID always records the player's own skin, even while a shape skin is what the model
        // shows.
        SkinID = tidSkin;
        
        if (IsHostPlayer()) {
            if (UEGlobal.GetDemoPlayerMan() != null) {
                UEGlobal.GetDemoPlayerMan().HostSkinDirty = true;
            }
        }
    }
    /// <summary>
    /// Gender 0 uses the male models and any other value the female ones. A zero or unknown
    /// tidweapon leaves both paths empty, which removes both hand weapons.
    /// </summary>
    public void AttachWeapon(uint tidweapon) {
        string weaponModelPathL = string.Empty;
        string weaponModelPathR = string.Empty;
        //get weapon model path
        EQUIPMENT_ESSENCE conf = UEDataUtil.GetEquipEssence(tidweapon);
        if (conf != null) {
            uint fileModel = Gender == 0 ? conf.file_model_male : conf.file_model_female;
            weaponModelPathR = UEGlobal.GetDataMan().GetPathByID(fileModel);
            uint fileModel_l = Gender == 0 ? conf.file_model_male_l : conf.file_model_female_l;
            weaponModelPathL = UEGlobal.GetDataMan().GetPathByID(fileModel_l);
        }

        //load weapon model
        AttachWeaponByModelPath(weaponModelPathL, weaponModelPathR);
    }
    private void AttachWeaponByModelPath(string weaponPathL,string weaponPahtR) {
        // The loaded flags are cleared and the effect rebuild requested before the entity check. A
        // call while the body is unloaded still resets them, and Tick waits until hands load
        // again.
        SetWeaponFinished(null, true);
        isLoadingEffect = true;

        if (PlayerEntity == null || !PlayerEntity.IsLoaded())
            return;
        
        // Removing the ATTACH ready flag marks attachments as not ready until their load callbacks
        // set it again.
        RemoveResReadyFlag(BelraVex.UEMODEL_TYPE.ATTACH);

        // With no weapon at all, both hands are cleared and the effect level is refreshed here.
        // When models are attached, OnPlayerModelLoaded records each hand once its attachment
        // callback arrives.
        if (string.IsNullOrEmpty(weaponPathL) && string.IsNullOrEmpty(weaponPahtR)) {
            PlayerEntity.RemoveAttacher("RightHand");
            PlayerEntity.RemoveAttacher("LeftHand");
            ShowWeaponEffect(ChangedShapeConf);           
        }       
        else {           
            //加载
            if (string.IsNullOrEmpty(weaponPahtR))
                PlayerEntity.RemoveAttacher("RightHand");
            else
                PlayerEntity.EquipAttacher("RightHand", weaponPahtR, "HH_RightHandWeapon", "CC_Weapon");
            if (string.IsNullOrEmpty(weaponPathL))
                PlayerEntity.RemoveAttacher("LeftHand");
            else
                PlayerEntity.EquipAttacher("LeftHand", weaponPathL, "HH_LeftHandWeapon", "CC_Weapon");           
        }        
    }
    public void SetModelSkin(uint tidSkin) {
        // Returns early when the body is unloaded, without touching the SKIN ready flag.
        if (PlayerEntity == null || !PlayerEntity.IsLoaded())
            return;
        // The SKIN ready flag stays down until the skin load callback, which keeps Tick from
        // showing pending equipment, mounts and wings in the meantime.
        RemoveResReadyFlag(BelraVex.UEMODEL_TYPE.SKIN);
        //获取2进制路径
        DATA_TYPE ret;
        SKIN_CONFIG conf = UEGlobal.GetDataMan().GetData(tidSkin, ID_SPACE.ID_SPACE_CONFIG, out ret) as SKIN_CONFIG;

        // A wrong data type, a missing config or an empty model path all clear the model skin with
        // null instead of keeping the previous one.
        if (ret != DATA_TYPE.DT_SKIN_CONFIG) {
            PlayerEntity.SetModelSkin(null);
            return;
        }

        if (conf == null) {
            PlayerEntity.SetModelSkin(null);
            return;
        }

        uint file = Gender == 0 ? conf.male_model : conf.female_model;
        string modelpath = UEGlobal.GetDataMan().GetPathByID(file);
        if (string.IsNullOrEmpty(modelpath)) {
            PlayerEntity.SetModelSkin(null);
            return;
        }                
        PlayerEntity.SetModelSkin(modelpath);       
    }
    
    public bool ShowEquipments(uint[] equips, BODY_TRANSFORM_CONFIG transinfo) {
        // Returns false and changes nothing unless the body is loaded. Tick clears mNewEquipMask
        // after this call whatever the result.
        if (PlayerEntity == null || PlayerEntity.Model == null || !PlayerEntity.IsLoaded()) {
            return false;
        }

        int idx = (int)(BODY_PART_TYPE.BODY_PART_WEAPON);
        bool isWeaponChanged = false;
        // A simple transform with its own skin also decides the weapon through weapon_id. A
        // weapon_id of 0 removes the weapon, but only when it differs from what is shown.
        if (transinfo != null && transinfo.transform_type == 0 && transinfo.skin_id > 0) {
            if (transinfo.weapon_id != mCurShowWeapon) {
                mCurShowWeapon = transinfo.weapon_id;
                mCurShowHorcrux = 0;
                isWeaponChanged = true;
                AttachWeapon(mCurShowWeapon);
            }            
        }
        else if (equips[idx] > 0) {
            // A horcrux replaces the weapon model only while a weapon is equipped. The horcrux
            // model paths depend on profession and gender.
            if (mHorcruxId > 0) {
                if (mCurShowHorcrux != mHorcruxId) {
                    mCurShowHorcrux = mHorcruxId;
                    mCurShowWeapon = 0;
                    string wpL = string.Empty;
                    string wpR = string.Empty;
                    UEHostHorcrux.GetModelPath(mHorcruxId, Profession, Gender, ref wpL, ref wpR);
                    AttachWeaponByModelPath(wpL, wpR);
                    isWeaponChanged = true;
                }
            }
            else {
                if (mCurShowWeapon != equips[idx]) {
                    mCurShowWeapon = equips[idx];
                    mCurShowHorcrux = 0;
                    isWeaponChanged = true;
                    AttachWeapon(equips[idx]);                    
                }
            }            
        }
        else {
            mCurShowWeapon = 0;
            mCurShowHorcrux = 0;
            isWeaponChanged = true;
            AttachWeapon(0);
        }

        if (IsHostPlayer()) {
            if (UEGlobal.GetDemoPlayerMan() != null && isWeaponChanged) {
                UEGlobal.GetDemoPlayerMan().HostEquipDirty = true;
            }
        }

        // The caller's array must hold at least BODY_PART_MAX entries. Equips is updated only
        // after the weapon choice, so the comparisons above use the old content of Equips only
        // through mCurShowWeapon.
        for (int i = 0; i < (int)(BODY_PART_TYPE.BODY_PART_MAX); ++i) {
            if (equips[i] != Equips[i]) {
                Equips[i] = equips[i];
            }
        }

        return true;
    }
    protected void ShowWeaponEffect(BODY_TRANSFORM_CONFIG transinfo) {
        // Example: ServerEffectLvl 3 under a simple transform with effect_lvl 5 gives level 5.
        // Dropping the transform gives 3 again, which differs from the shown 5 and rebuilds the
        // effect.
        int lvl = ServerEffectLvl;
        if (transinfo != null && transinfo.transform_type == 0 && transinfo.effect_lvl > 0) {
            lvl = transinfo.effect_lvl;
        }        
        // Nothing happens when the level is unchanged, so repeated calls with the same level keep
        // the current effects and textures.
        if (lvl != CurShownEffectLvl) {
            CurShownEffectLvl = lvl;
            isLoadingEffect = true;
            if (weaponEnhanceEffectL != null) {
                weaponEnhanceEffectL.Destroy();
                weaponEnhanceEffectL = null;
            }
            if (weaponEnhanceEffectR != null) {
                weaponEnhanceEffectR.Destroy();
                weaponEnhanceEffectR = null;
            }
            // When no enhance setting exists for this profession and level, the old effects are
            // still destroyed and the texture names kept. Tick later finds no setting and builds
            // nothing.
            UEWeaponEnhanceConf.WeaponEnhanceSetting currWeaponEnhanceSetting = UEGlobal.GetWeaponEnhanceSetting(Profession, CurShownEffectLvl);
            if (currWeaponEnhanceSetting != null) {
                // An empty texture name in the setting leaves just the prefix.
                // IsWeaponEnhanceTexResReady treats that as ready without a texture.
                string newWeaponEffectTexResName = "Texture&TexForWeapon&" + currWeaponEnhanceSetting.effectTex;
                string newWeaponDistortTexResName = "Texture&TexForWeapon&" + currWeaponEnhanceSetting.distortTex;

                if (!weaponEffectTexResName.Equals(newWeaponEffectTexResName)) {
                    // The old name's callback is released before the new request, so a late load
                    // of the old texture cannot overwrite the field.
                    BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(weaponEffectTexResName, GetWeaponEffectTexCallBack);
                    weaponEffectTex = null;
                    weaponEffectTexResName = newWeaponEffectTexResName;
                    BelraVex.BelraVexRoot.ResMgr.GetAsset(weaponEffectTexResName, GetWeaponEffectTexCallBack, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.USE_LIFE, BelraVex.LOAD_ASYNC.ASYNC);
                }
                if (!weaponDistortTexResName.Equals(newWeaponDistortTexResName)) {
                    BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(weaponDistortTexResName, GetWeaponDistortTexCallBack);
                    weaponDistortTex = null;
                    weaponDistortTexResName = newWeaponDistortTexResName;
                    BelraVex.BelraVexRoot.ResMgr.GetAsset(weaponDistortTexResName, GetWeaponDistortTexCallBack, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.USE_LIFE, BelraVex.LOAD_ASYNC.ASYNC);
                }
            }

            //特效脏标记
            if (UEGlobal.GetDemoPlayerMan() != null) {
                UEGlobal.GetDemoPlayerMan().HostEquipDirty = true;
            }
        }
    }
	
	//PlayerEntity的回调函数
	protected virtual void OnPlayerModelLoaded(BelraVex.UEEntityMessageParam param)
	{
        // Called once per loaded model type. Recording readiness first lets Tick's pending steps
        // proceed even when the checks below return early.
        SetResReadyFlag(param.LoadType);

        if (param.LoadType == BelraVex.UEMODEL_TYPE.ATTACH) {
            // Attachment callbacks report the hanger name, and SetWeaponFinished marks the
            // matching hand loaded for IsWeaponLoaded.
            SetWeaponFinished(param.HangerName);
        }

        // Everything below runs only for the main ENTITY load.
        if (param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY) {
            return;
        }

        if (PlayerEntity == null) {
            return;
        }
        if (PlayerEntity.GameObject == null) {
            return;
        }

        BelraVex.UEPerformance.GetInstance().AddLoadPlayerTime(Name, Time.realtimeSinceStartup - LoadTime);

		if (param.LoadType == BelraVex.UEMODEL_TYPE.ENTITY) {
			PlayerEntity.Parent = ObjTransform;		

			Transform nametrans = PlayerEntity.GetModelTransform("NAME");
			CreateTextMan(nametrans);

			IsPlayerEntitySet = true;

			// A sneak state that arrived before the model finished loading is applied now.
			if (DoHaveState((ulong)ObjectState.STATE_SNEAK)) {
				SetSneak(true);
			}
		}
		else if (param.LoadType == BelraVex.UEMODEL_TYPE.ATTACH) {
			ShowWeaponEffect(ChangedShapeConf);
		}

        // A wing entity that finished loading before the body is attached here, and its show and
        // hide cycle restarts. Example: show_time 5 and hide_time 3 give a counter period of 8000.
        if (WingEntity != null && CurShowWingID > 0) {
            PlayerEntity.AddEntityAttacher("Wing", WingEntity, "HH_shenti", "CC_Spine");
            WING_CONFIG conf = UEDataUtil.GetWingConfig(CurShowWingID);
            WingCounter.period = (conf.show_time + conf.hide_time) * 1000;
            WingCounter.Reset(false);
            if (conf.fadeIn_time > 0) {
                WingEntity.NoMaterialFade(conf.fadeIn_time * 1000, true, true);
                WingFadeIn = true;
                WingFadeOut = false;
            }
            PlayWingAction();
        }

        // The new body gets the current visibility, and all buff visuals are removed and added
        // again on it.
        UpdateShowEntity();
        RefreshBuffVisual();
    }
	protected virtual void OnChangedModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		if (param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY) {
			return;
		}
		if (ChangedEntity == null || ChangedEntity.GameObject == null) {
			return;
		}
        // Nothing is placed until every part of the replacement model has loaded.
        if (!param.IsAllLoaded) {
            return;
        }

        ChangedEntity.GameObject.transform.parent = ObjTransform;
        ChangedEntity.GameObject.transform.position = ObjTransform.position;
        ChangedEntity.GameObject.transform.rotation = ObjTransform.rotation;

        // A shape whose is_disable_name_info is nonzero releases the head name plate. Otherwise
        // the plate is rebuilt at the replacement model's NAME bone.
        if (ChangedShapeConf != null && ChangedShapeConf.is_disable_name_info != 0)
        {
            UEHeadDlgManPool.GetInstance().ReleaseObjHeadRef(this);
            ReleaseHeadDlgMan();
        }
        else
        {
            Transform nametrans = ChangedEntity.GetModelTransform("NAME");

            CreateTextMan(nametrans);
        }

        UpdateShowEntity();
        // When the replacement model belongs to a type-1 path move that ended during loading, it
        // is removed again; otherwise the path-move pose starts. A shape model plays the stand
        // action instead.
        if (mPathMoveModelType == 1) {
            if (PathMoveTID == 0 || PathMoveIndex == -1) {
                SetPathMoveModel(0, null);
            }
            else {
                StartPathMoveActions();
            }
        }
        else {
            PlayStandAction();
        }
        RefreshBuffVisual();
	}

    public virtual void PlayMountAction(bool rideinsight) {
        // When riding into view, a multi-seat mount plays the seat-specific action for
        // MultiMountPos and other mounts play ride-up. The stand action is then played in every
        // case.
        if (rideinsight) {
            UEHostMount mountMan = UEGlobal.GetHostMount();
            if (mountMan == null) {
                return;
            }
            if (MountID > 0 && mountMan.isMountMulti(MountID)) {
                PlayAction(mountMan.GetMountAction(MountID, MultiMountPos));
            }
            else {
                PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_RIDE_UP);
            }
        }
        PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_STAND);
    }

    public virtual void PlayWingAction() {
        // The wing's fly action plays at normal speed without restart. Missing action names or a
        // missing wing entity skip it.
        if (WingEntity != null && UEGlobal.GetActionNames() != null) {
            BelraVex.UEActionParam wingParam = new BelraVex.UEActionParam(UEGlobal.GetActionNames().GetWingAct(UEPlayerDef.WING_ACTION.WINGACT_FLY));
            wingParam.playTime = 0;
            wingParam.restart = false;
            wingParam.clipTime = 0f;
            wingParam.playSpeed = 1f;
            WingEntity.PlayAction(wingParam);
        }
    }

	protected virtual void OnMountModelLoaded(BelraVex.UEEntityMessageParam param)
	{
        // The rider is attached only when the mount and a loaded body both exist. A call that
        // arrives before the body loads returns and leaves the mount unattached.
        if (param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY || MountEntity == null || MountEntity.GameObject == null || PlayerEntity == null || !PlayerEntity.IsLoaded()) {
			return;
		}
        if (!param.IsAllLoaded) {
            return;
        }

        MOUNT_CONFIG mount_conf = UEDataUtil.GetMountConfig(MountID);
        if (mount_conf == null) {
            return;
        }
        UEHostMount mountMan = UEGlobal.GetHostMount();
        if (mountMan == null)
            return;

        // Mounts with stand_type 1 follow the ground normal, others stay upright. Scale resets to
        // 1 at once so the rider fits the mount's hanger.
        SetUseGroundNormal(mount_conf != null && mount_conf.stand_type == 1);
        SetDestObjScale(1.0f, 0);
        if (IsHostPlayer()) {
            mountMan.CameraZoomForMount(MountID);
        }

        // On a multi-seat mount the owner is attached at its own seat, using the seat tables
        // indexed by MultiMountPos; other mounts use the single rider hanger.
        if (MountID > 0 && mountMan.isMountMulti(MountID))
            MountEntity.AddEntityAttacher(BelraVex.UEModelBoneDef.MulitiRideHanger[MultiMountPos], PlayerEntity, BelraVex.UEModelBoneDef.HHMulitiRide[MultiMountPos],mountMan.GetMultiMountPlayerHangStr(MountID,MultiMountPos));
		else
			MountEntity.AddEntityAttacher("Rider", PlayerEntity, "HH_Ride", "CC_Ride");

        MountEntity.Parent = ObjTransform;

        // When the ride starts in view, the mount fades in over 1000 before the mount action
        // plays.
        if (mRideOnInSight) {
            MountEntity.Fade(1000, true, true);
        }
        
        UpdateShowEntity();      
        PlayMountAction(mRideOnInSight);
        RefreshBuffVisual();
	}

    protected virtual void OnWingModelLoaded(BelraVex.UEEntityMessageParam param) {
        // The wing is attached only when a loaded body exists. Its show and hide counter restarts
        // and, if configured, the wing fades in over fadeIn_time * 1000.
        if (param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY || WingEntity == null || WingEntity.GameObject == null || PlayerEntity == null || !PlayerEntity.IsLoaded()) {
            return;
        }
        if (WingEntity == null) {
            return;
        }
        PlayerEntity.AddEntityAttacher("Wing", WingEntity, "HH_shenti", "CC_Spine");
        WING_CONFIG conf = UEDataUtil.GetWingConfig(CurShowWingID);
        if (conf != null) {
            WingCounter.period = (conf.show_time + conf.hide_time) * 1000;
            WingCounter.Reset(false);
            if (conf.fadeIn_time > 0) {
                WingEntity.NoMaterialFade(conf.fadeIn_time * 1000, true, true);
                WingFadeIn = true;
                WingFadeOut = false;
            }
        }        

        UpdateShowEntity();          
        PlayWingAction();
    }

	protected virtual void OnPathMoveModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		// The player is attached only when both the path-move vehicle and a loaded body exist.
		if (param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY || PathMoveEntity == null || PathMoveEntity.GameObject == null || PlayerEntity == null || !PlayerEntity.IsLoaded()) {
			return;
		}

        SetDestObjScale(1.0f, 0);
        // PathMoveType 1 stands the player on the vehicle's stand hanger; any other value seats
        // them on the rider hanger.
        if (PathMoveType == 1) {
            PathMoveEntity.AddEntityAttacher("Stander", PlayerEntity, "HH_Stand", "CC_Stand");
        }
        else {
            PathMoveEntity.AddEntityAttacher("Rider", PlayerEntity, "HH_Ride", "CC_Ride");
        }
        PathMoveEntity.Parent = ObjTransform;

        // A path move that ended or became invalid while the vehicle loaded removes the vehicle
        // again instead of posing the player.
        if (PathMoveTID == 0 || PathMoveIndex == -1) {
            SetPathMoveModel(0, null);
        }
        else {
            StartPathMoveActions();
        }
        UpdateShowEntity();
        RefreshBuffVisual();
	}

    public override bool IsDead()
    {
        return (DoHaveState((ulong)ObjectState.STATE_DEAD));
    }
	
	protected virtual void SetCampMask(uint mask)
	{
        mCampMask = mask;
	}
    /// <summary>
    /// Profession 2 needs both hands loaded and every other profession only the right hand,
    /// matching the hands GetWeaponAttacher checks.
    /// </summary>
    private bool IsWeaponLoaded() {
        if (Profession == 2) {
            return RightweaponLoaded && LeftWeaponLoaded;
        }
        return RightweaponLoaded;
    }
    private void SetWeaponFinished(string weaponHanger, bool reset = false) {
        // reset clears both hands and ignores the hanger name. Other calls mark only the hand
        // whose hanger name matches, and unknown names change nothing.
        if (reset) {
            RightweaponLoaded = false;
            LeftWeaponLoaded = false;
            return;
        }
        if (string.IsNullOrEmpty(weaponHanger)) {
            return;
        }
        if (weaponHanger.Equals("RightHand")) {
            RightweaponLoaded = true;
        }
        if (weaponHanger.Equals("LeftHand")) {
            LeftWeaponLoaded = true;
        }
    }

    public bool GetWeaponAttacher(out GameObject left, out GameObject right){
        left = null;
        right = null;
        // Professions 1, 3, 4 and 5 need only a right-hand attacher and profession 2 needs both;
        // any other profession returns false. The UnityEngine.Object casts use Unity's null test,
        // so destroyed objects count as missing.
        if (PlayerEntity == null || !PlayerEntity.IsLoaded()) {
            return false;
        }
        switch (Profession) {
            case 1:
             case 3:
             case 4:
             case 5:
                right = PlayerEntity.GetModelAttacher("RightHand") as GameObject;
                return ((UnityEngine.Object)right != null);
            case 2:
                right = PlayerEntity.GetModelAttacher("RightHand") as GameObject;
                left = PlayerEntity.GetModelAttacher("LeftHand") as GameObject;
                return ((UnityEngine.Object)left!= null && (UnityEngine.Object)right!=null);
            default:
                return false;
        }
    }
    public override void Tick(uint deltime)
    {
        // Each frame it runs in this order: the base tick and buffs, then pending skin, then
        // pending equipment, then shape and weapon effect, then hug, mount, multi-mount, wing and
        // servant. Each pending step waits for the resource it depends on and clears its pending
        // value only after acting.
        base.Tick(deltime);
        CalculateDist();
        //玩家特效的冷却时间
        if (effectCnt != null && !effectCnt.IsFull()) {
            effectCnt.IncCounter(deltime);
        }
        TickBuff(deltime);
        bool inHomeInstance = false;
        if (UEGlobal.GetHomelandMan() != null) {
            inHomeInstance = UEGlobal.GetHomelandMan().IsInHomeInstance();
        }
        // Without a body entity the remaining appearance steps wait; the base tick, distance and
        // buff counters above still run.
        if (PlayerEntity == null) {
            return;
        }
        
        if (IsResReady(BelraVex.UEMODEL_TYPE.ENTITY)) {
            // A pending skin is applied only while the player is visible, or when the simplify
            // function switch is off. Otherwise it stays pending until one of those holds.
            if (Visible
                || !UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_SIMPLIFY_SKEME_1)) {
                if (mNewSkinID > 0) {
                    ShowSkin(mNewSkinID, ChangedShapeConf);
                    mNewSkinID = 0;
                }
            }
        }
        
        // Pending equipment waits for the skin, so weapons go onto the final skinned model. The
        // mask is cleared whether or not ShowEquipments succeeded.
        if (IsResReady(BelraVex.UEMODEL_TYPE.SKIN) && mNewEquipMask > 0) {
            if (IsHostPlayer()) {
                BelraVex.UELogMan.LogMsg(string.Format("Host Show Equipment, weapon {0}", mNewEquips[(int)(BODY_PART_TYPE.BODY_PART_WEAPON)]));
            }
            ShowEquipments(mNewEquips, ChangedShapeConf);
            mNewEquipMask = 0;            
        }

        // Weapons are hidden on every frame spent inside a home instance and shown again outside.
        if (PlayerEntity != null) {
            PlayerEntity.SetHideWeapon(inHomeInstance);
        }

        if (weaponEnhanceEffectR != null) {
            weaponEnhanceEffectR.Update();
        }
        if (weaponEnhanceEffectL != null) {
            weaponEnhanceEffectL.Update();
        } 
        // A pending shape change waits for the body entity. Type 1 loads a whole-body replacement
        // model and type 0 re-dresses the existing body; the request is dropped once handled.
        if (mShapeTidToChange > 0 && PlayerEntity != null && IsResReady(BelraVex.UEMODEL_TYPE.ENTITY)) {
            if (ChangedShapeConf != null) {
                if (ChangedShapeConf.transform_type == 1) {
                    string modelpath = UEGlobal.GetDataMan().GetPathByID(ChangedShapeConf.whole_trans_model);
                    LoadChangedModel(modelpath);
                }
                else if (ChangedShapeConf.transform_type == 0) {
                    SimpleChangeShape(ChangedShapeConf);
                }
            }
            mShapeTidToChange = 0;
        }

        // The enhancement effect is built only when no material effect is running, every weapon
        // this profession holds has finished loading (for profession 2 both hands) and the
        // setting's effect and distort textures have arrived.
        // isLoadingEffect stays set until a pass succeeds, so the build is retried on later ticks.
        if (isLoadingEffect && PlayerEntity != null && !PlayerEntity.MaterialMan.IsInMaterialActive() && IsWeaponLoaded() && IsWeaponEnhanceTexResReady()) {
            GameObject left, right;
            if (GetWeaponAttacher(out left, out right)) {
                UEWeaponEnhanceConf.WeaponEnhanceSetting currWeaponEnhanceSetting = UEGlobal.GetWeaponEnhanceSetting(Profession, CurShownEffectLvl);
                if (currWeaponEnhanceSetting != null) {
                    // Each hand's call gets its own effect slot as the first ref argument and the
                    // other hand's slot as the second.
                    if (left != null) {
                        UEPlayerUtil.HandelWeaponEnhanceData(left, Profession, weaponEffectTex, weaponDistortTex, currWeaponEnhanceSetting, CurShownEffectLvl, ref weaponEnhanceEffectL, ref weaponEnhanceEffectR);
                    }
                    if (right != null) {
                        UEPlayerUtil.HandelWeaponEnhanceData(right, Profession, weaponEffectTex, weaponDistortTex, currWeaponEnhanceSetting, CurShownEffectLvl, ref weaponEnhanceEffectR, ref weaponEnhanceEffectL);
                    }
                }
                isLoadingEffect = false;
                // After the effect is built the object scale is reapplied to the body entity.
                OnObjScaleChanged();
            }
        }
        // BindBuddy returns false while either body is unloaded, so the hug request is retried
        // every frame until both models exist.
        if (mCandBindBuddyID > 0 && BindBuddy(mCandBindBuddyID)) {
            mCandBindBuddyID = 0;
            mCandBindMode = UEPlayerDef.BIND_MODE.BIND_NONE;
        }
        // The mount model loads only after the skin is ready. LoadMountModel's result is not
        // checked, so the request is consumed either way.
        if (mCandidateMountID > 0 && IsResReady(BelraVex.UEMODEL_TYPE.SKIN)) {
            LoadMountModel(mCandidateMountID);
            mCandidateMountID = 0;
        }
        if (mCandidateMultiMount) {
            // The passenger registers itself in the leader's seat table, makes the leader its own
            // leader, copies the leader's MountID and attaches its body to the leader's mount at
            // MultiMountPos. The player is also moved to the leader's position.
            UEPlayer leader = UEGlobal.GetPlayer(MultiMountLeader);
            if (leader != null && leader.MountEntity != null && leader.MountEntity.IsLoaded() && MultiMountLeader!=CID) {
                leader.MultiMountLeader = MultiMountLeader;
                leader.MultiMountPos = 0;
                leader.MultiMountTakers[MultiMountPos] = CID;

                MountID = leader.MountID;
                MOUNT_CONFIG mount_conf = UEDataUtil.GetMountConfig(MountID);
                if (mount_conf == null) {
                    return;
                }

                SetUseGroundNormal(mount_conf != null && mount_conf.stand_type == 1);
                SetDestObjScale(1.0f, 0);
                UEHostMount mountMan = UEGlobal.GetHostMount();
                if (mountMan == null)
                    return;
                leader.MountEntity.AddEntityAttacher(BelraVex.UEModelBoneDef.MulitiRideHanger[MultiMountPos], PlayerEntity, BelraVex.UEModelBoneDef.HHMulitiRide[MultiMountPos], mountMan.GetMultiMountPlayerHangStr(MountID, MultiMountPos));
                
                UpdateShowEntity();
                PlayMountAction(mRideOnInSight);
                RefreshBuffVisual();
                SetPos(leader.GetPos());
                // For the host, the camera zooms for the shared mount and a host-player instance
                // leaves the prepare-fighting state.
                if (IsHostPlayer()) {
                    mountMan.CameraZoomForMount(MountID);
                    UEHostPlayer hp = this as UEHostPlayer;
                    if(hp!=null)
                        hp.LeavePrepareFighting();
                }
                mCandidateMultiMount = false;
            }            
        }
        // A pending wing loads after the skin is ready. Otherwise a loaded wing is hidden inside a
        // home instance or run through its show and hide cycle.
        if (mCandidateWingID > 0 && IsResReady(BelraVex.UEMODEL_TYPE.SKIN)) {
            LoadWingModel(mCandidateWingID);
            mCandidateWingID = 0;
            
        }else if(WingEntity!=null && WingEntity.IsLoaded()){
            if (inHomeInstance) {
                WingEntity.Visible = false;
            }else {
                WING_CONFIG conf = UEDataUtil.GetWingConfig(CurShowWingID);
                // A wing whose hide_time is 0 never cycles and stays in its current state.
                if (conf != null && WingCounter != null && conf.hide_time != 0) {
                    uint show_side = 0;
                    // Example: show_time 6 and hide_time 2 give a fade-out after 6000 within an
                    // 8000 period when not fighting. While fighting they give a fade-out after
                    // 2000 within 24000.
                    if (Fighting) {
                        show_side = conf.show_time * 1000 / 3;
                        WingCounter.period= (conf.show_time + conf.hide_time) * 1000 * 3;
                    } else {
                        show_side = conf.show_time * 1000;
                        WingCounter.period = (conf.show_time + conf.hide_time) * 1000;
                    }
                    // The counter advances by the global tick time, not by deltime. Past show_side
                    // it fades out once, and when full it restarts, shows the wing, fades it in
                    // and replays the fly action.
                    if (!WingCounter.IsFull()) {
                        WingCounter.IncCounter(UEGlobal.GetTickTime());
                        if (WingCounter.counter > show_side && conf.fadeOut_time > 0 && !WingFadeOut) {
                            WingEntity.NoMaterialFade(conf.fadeOut_time * 1000, false, true);
                            WingFadeOut = true;
                            WingFadeIn = false;
                        }
                    }
                    else {
                        WingCounter.Reset(false);
                        WingEntity.Visible = true;
                        if (conf.fadeIn_time > 0 && !WingFadeIn) {
                            WingEntity.NoMaterialFade(conf.fadeIn_time * 1000, true, true);
                            WingFadeIn = true;
                            WingFadeOut = false;
                        }
                        PlayWingAction();
                    }
                }
            }
        }
        if (mCandServantShapeID > 0 && IsResReady(BelraVex.UEMODEL_TYPE.SKIN)){
            // An existing servant with a different shape is released and a new one built. The same
            // shape is reconfigured in place with SetServant.
            if (Servant != null) {
                if (Servant.ShapeConf == null || Servant.ShapeConf.id!=mCandServantShapeID) {
                    Servant.Release();
                    Servant = null;
                }
            }
            if (Servant == null) {
                Servant = new UEServant();
            }
            Servant.SetServant(mCandServantShapeID, this);
            mCandServantShapeID = 0;
        }

        if (Servant != null)
            Servant.Tick(deltime);

        if (Following != null)
            Following.Tick(deltime);

        // Only visible players within 20 of the host are added as shadow casters, and the world is
        // told again on each tick.
        if (DistToHost <= 20 && Visible && PlayerMan != null && PlayerMan.masterWorld!=null)
            PlayerMan.masterWorld.AddShadowCaster(this); 
    }

    protected override void UpdateShowEntity(){
        base.UpdateShowEntity();
        // A loaded or loading replacement model takes the visibility and hides the body, mount and
        // path-move vehicle. Wings show only while visible and in their faded-in phase.
        bool showModel = true;
        
        bool visible = Visible;
        if (ChangedEntity != null) {
            ChangedEntity.Visible = visible;
            showModel = false;
        }
        showModel = showModel && visible;

        bool inHomeInstance = false;
        if (UEGlobal.GetHomelandMan() != null) {
            inHomeInstance = UEGlobal.GetHomelandMan().IsInHomeInstance();
        }

        if (PlayerEntity != null) {
            PlayerEntity.SetHideWeapon(inHomeInstance);
            PlayerEntity.Visible = showModel;
        }

        if (MountEntity != null) {
            MountEntity.Visible = showModel;
        }

        if (PathMoveEntity != null) {
            PathMoveEntity.Visible = showModel;
        }

        if (WingEntity != null) {
            WingEntity.Visible = (showModel && WingFadeIn) ;
        }       
    }

    public override void SetPos(Vector3 pos)
    {
        base.SetPos(pos);
        // The hugging player moves the hugged partner to the same position. A multi-mount leader
        // moves every passenger, and the passengers' own calls do not propagate further.
        if(BindMode==UEPlayerDef.BIND_MODE.BIND_HUG){
            UEPlayer buddy = (PlayerMan != null ? PlayerMan.GetPlayer(BindBuddyID) : null);
            if(buddy != null){
                buddy.SetPos(pos);
            }
        }

        if (isMultiMountLeader()) {
            List<UEPlayer> takers = GetMultiMountPlayerList(false);
            for (int i = 0; i < takers.Count; ++i) {
                takers[i].SetPos(GetPos());
            }
        }

        // The box center follows the feet position raised by the y extent, and CompleteMinsMaxs
        // recomputes the corners from center and extents.
        PlayerAABB.Center = pos + PlayerAABB.Extents.y * Vector3.up;
        PlayerAABB.CompleteMinsMaxs();
    }

    public override void SetDir(Vector3 dir, Vector3 up)
    {
        base.SetDir(dir, up);
        // Direction is passed on the same way as position: to the hugged partner and to every
        // multi-mount passenger.
        if(BindMode==UEPlayerDef.BIND_MODE.BIND_HUG){
            UEPlayer buddy = (PlayerMan != null ? PlayerMan.GetPlayer(BindBuddyID) : null);
            if(buddy != null){
                buddy.SetDir(dir, up);
            }
        }

        if (isMultiMountLeader()) {
            List<UEPlayer> takers = GetMultiMountPlayerList(false);
            for (int i = 0; i < takers.Count; ++i) {
                takers[i].SetDir(GetDir());
            }
        }
    }
    public override bool RayTrace(BelraVex.UERayTrace traceInfo)
    {
        bool hit = false;
        bool hitPlayer = false;

        // The host player never registers a hit, so picking ignores the local player.
        if (IsHostPlayer()) return false;

        if(PlayerEntity==null || PlayerEntity.ResStatus != BelraVex.ResStatus.OK) return false;
        
        float hitDist = traceInfo.traceRt.hitDist;
        float dist = 0f;

        // A hit is recorded only when closer than the distance already stored in traceInfo, and
        // the hit distance is then replaced.
        if (PlayerEntity.IntersectRay(traceInfo,out dist) && dist < hitDist)
        {
            traceInfo.traceRt.objectID = CID;
            traceInfo.traceRt.hitEntity = (uint)BelraVex.ENTITY_TYPE.USERPLAYER;
            traceInfo.traceRt.hitDist = dist;
            hit = true;
            hitPlayer = true;
        }
							
		// The mount is tested only when the body was missed and the player is not on a shared
		// multi-seat mount. Its distance is compared with the hitDist read at entry.
		if( MountEntity != null && !hitPlayer && MountEntity .IntersectRay(traceInfo,out dist) && dist < hitDist&&!isRidingMultiMountWithOther()){
			traceInfo.traceRt.objectID = CID;
			traceInfo.traceRt.hitEntity = (uint)BelraVex.ENTITY_TYPE.USERPLAYER;
			traceInfo.traceRt.hitDist = dist;
			hit = true;
		}
									
		return hit;
    }
	//动作系统新接口
	public void PlayAction(UEPlayerDef.PLAYER_ACTION act,bool queue=false,bool restart=false,float clipsec=0.0f,float speedratio=1f)      
    {
        bool showeffect = true;

        ////------换装状态下动作播放
        if (ChangedEntity != null && ChangedEntity.IsLoaded()) {
            UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToNPCAtcion(act);
            string changedEntityActionName = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;
            if (!string.IsNullOrEmpty(changedEntityActionName)) {
                // When the same clip is already playing and no restart is asked for, only its
                // speed changes, so repeated move calls do not restart the animation.
                if (!restart && ChangedEntity.IsActionPlaying(changedEntityActionName)) {
                    ChangedEntity.ResetActionAnimSpeed(changedEntityActionName, speedratio);
                }
                else {
                    BelraVex.UEActionParam ap_changedEntity = new BelraVex.UEActionParam(changedEntityActionName);
                    ap_changedEntity.playTime = 0;
                    ap_changedEntity.restart = restart;
                    ap_changedEntity.clipTime = clipsec;
                    ap_changedEntity.playSpeed = speedratio;
                    ap_changedEntity.showeffect = showeffect;
                    UEObjectUtil.EntityPlayQueueAction(ChangedEntity, ap_changedEntity, queue);
                }
            }
            return;
        }
        else {
            if (PlayerEntity == null || !PlayerEntity.IsLoaded()) {
                return;
            }

            // The path-move vehicle gets its mapped action queued on every call, without the
            // already-playing check used for the mount.
            if (PathMoveEntity != null && PathMoveEntity.IsLoaded()) {
                BelraVex.UEEntity entity = PathMoveEntity;
                UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToMountAtcion(act);
                string changedEntityMoveActionName = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;
                if (!string.IsNullOrEmpty(changedEntityMoveActionName)) {
                    BelraVex.UEActionParam ap_entity = new BelraVex.UEActionParam(changedEntityMoveActionName);
                    ap_entity.playTime = 0;
                    ap_entity.restart = restart;
                    ap_entity.clipTime = clipsec;
                    ap_entity.playSpeed = speedratio;
                    ap_entity.showeffect = showeffect;
                    UEObjectUtil.EntityPlayQueueAction(entity, ap_entity, queue);
                }
            }
            else if (MountID > 0 && MountEntity != null && MountEntity.IsLoaded()) {
                BelraVex.UEActorEntity ent = MountEntity;
                UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToMountAtcion(act);
                string mountActionName = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;
                if (!string.IsNullOrEmpty(mountActionName)) {
                    if (!restart && ent.IsActionPlaying(mountActionName)) {
                        ent.ResetActionAnimSpeed(mountActionName, speedratio);
                    }
                    else {
                        BelraVex.UEActionParam ap_entity = new BelraVex.UEActionParam(mountActionName);
                        ap_entity.playTime = 0;
                        ap_entity.restart = restart;
                        ap_entity.clipTime = clipsec;
                        ap_entity.playSpeed = speedratio;
                        ap_entity.showeffect = showeffect;
                        UEObjectUtil.EntityPlayQueueAction(ent, ap_entity, queue);
                    }
                }
            }
        }

        UEPlayerDef.MOUNT_MODE mountMode = UEPlayerDef.MOUNT_MODE.MOUNT_NONE;
        // The mount mode comes from the shared mount's seat for passengers and leaders, from the
        // seat of a loaded multi-seat own mount, or is plain riding. Without the mount manager it
        // stays MOUNT_NONE.
        UEHostMount mountMan = UEGlobal.GetHostMount();
        if (mountMan != null) {
            if (isRidingMultiMountWithOther()) { 
                mountMode = mountMan.GetMultiMountPlayerMountMode(MountID, MultiMountPos);
            }
            else if (MountEntity != null && MountEntity.IsLoaded()) {
                if (mountMan.isMountMulti(MountID))
                    mountMode = mountMan.GetMultiMountPlayerMountMode(MountID, MultiMountPos);
                else
                    mountMode = UEPlayerDef.MOUNT_MODE.MOUNT_RIDE;
            }
        }

        // The same action resolves to different clip names depending on mount mode and bind mode.
        // An empty name plays nothing on the body and skips weapon syncing.
        string actionName = UEGlobal.GetActionNames().GetPlayerActionName(act, mountMode, BindMode);
        if (!string.IsNullOrEmpty(actionName)) {
            if (!restart && PlayerEntity.IsActionPlaying(actionName)) {
                PlayerEntity.ResetActionAnimSpeed(actionName, speedratio);
            }
            else {
                BelraVex.UEActionParam aparam = new BelraVex.UEActionParam(actionName);
                aparam.playTime = 0;
                aparam.restart = restart;
                aparam.clipTime = clipsec;
                aparam.playSpeed = speedratio;
                aparam.showeffect = showeffect;
                // The hugged player plays its action with role effects hidden.
                if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED) {
                    aparam.hideroleeffect = true;
                }
                UEObjectUtil.EntityPlayQueueAction(PlayerEntity, aparam, queue);
                SyncWeaponAction(aparam, queue);
            }
        }

        ////------拥抱状态下状态同步
        if (BindBuddyID != 0 && BindMode == UEPlayerDef.BIND_MODE.BIND_HUG) {
            UEPlayer buddy = (PlayerMan != null ? PlayerMan.GetPlayer(BindBuddyID) : null);
            if(buddy == null) {
                return;
            }
            // Before a stand action the partner's move layer is stopped, so its running clip does
            // not continue.
            if (act==UEPlayerDef.PLAYER_ACTION.ACT_STAND) {
                buddy.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
            }

            buddy.PlayAction(act, queue, restart, clipsec, speedratio);
        }
    }

	public void StopAction(UEPlayerDef.PLAYER_ACTION act)      
    {        
        ////------换装状态下动作终止
        if (ChangedEntity != null && ChangedEntity.IsLoaded()) {
            UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToNPCAtcion(act);
            string actionName = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;
            if (!string.IsNullOrEmpty(actionName)) {
                ChangedEntity.StopActionByName(actionName);
            }
            return;
        }

        ////------获取坐骑模式
        UEPlayerDef.MOUNT_MODE mountmode = UEPlayerDef.MOUNT_MODE.MOUNT_NONE;
        UEHostMount mountMan = UEGlobal.GetHostMount();
        if (mountMan != null) {
            if (isRidingMultiMountWithOther()) {
                mountmode = mountMan.GetMultiMountPlayerMountMode(MountID, MultiMountPos);
            }
            else if (MountEntity != null && MountEntity.IsLoaded()) {
                if (mountMan.isMountMulti(MountID))
                    mountmode = mountMan.GetMultiMountPlayerMountMode(MountID, MultiMountPos);
                else
                    mountmode = UEPlayerDef.MOUNT_MODE.MOUNT_RIDE;
            }
        }

        ////------终止坐骑动作
        if (MountEntity != null && MountEntity.IsLoaded()) {
            mountmode = UEPlayerDef.MOUNT_MODE.MOUNT_RIDE;
            BelraVex.UEActorEntity entity = MountEntity;
            UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToMountAtcion(act);
            string actionName = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;
            if (!string.IsNullOrEmpty(actionName)) {
                entity.StopActionByName(actionName);
            }
        }

        ////------终止玩家动作
        string pActionName = UEGlobal.GetActionNames().GetPlayerActionName(act, mountmode, BindMode);
        if (!string.IsNullOrEmpty(pActionName) && PlayerEntity != null) {
            PlayerEntity.StopActionByName(pActionName);	
        }
    }

    public override void StopLayerAction(BelraVex.UEACTIONLAYER layer) {
        // Layer stops go to the same entity GetActiveEntity picks, including mount or path-move
        // vehicle.
        BelraVex.UEActorEntity entity = GetActiveEntity(false);
        if (entity == null) {
            return;
        }
        entity.StopChannelAction(layer);
    }

    public override void StopAllLayerAction(){
        BelraVex.UEActorEntity entity = GetActiveEntity(false);
        if (entity == null) {
            return;
        }
        entity.StopAllChannelAction();
    }

    public override void StopActionExceptDeath() {
        BelraVex.UEActorEntity entity = GetActiveEntity(false);
        if (entity == null) {
            return;
        }
        entity.StopChannelExceptDeath();
    }
	private void SyncWeaponAction(BelraVex.UEActionParam param,bool queue = false){
        // Only profession 4 mirrors actions onto its weapons. Hand attachers that are not actor
        // entities are ignored.
        if (Profession != 4) {
            return;
        }
        if (PlayerEntity == null || !PlayerEntity.IsLoaded()) {
            return;
        }
        // A positive play speed allows an already-playing weapon clip to just change speed;
        // otherwise, or on restart, the action is queued again.
        bool changeSpeed = param.playSpeed > 0;
        BelraVex.UEActorEntity rightHandEntity = PlayerEntity.GetModelAttacher("RightHand") as BelraVex.UEActorEntity;
        if (rightHandEntity != null) {
            if (!param.restart && changeSpeed && rightHandEntity.IsActionPlaying(param.actName))
                rightHandEntity.ResetActionAnimSpeed(param.actName, param.playSpeed);
            else {
                UEObjectUtil.EntityPlayQueueAction(rightHandEntity,param, queue);
            }
        }
        BelraVex.UEActorEntity leftHandEntity = PlayerEntity.GetModelAttacher("LeftHand") as BelraVex.UEActorEntity;
        if (leftHandEntity != null) {
            if (!param.restart && changeSpeed && leftHandEntity.IsActionPlaying(param.actName))
                leftHandEntity.ResetActionAnimSpeed(param.actName, param.playSpeed);
            else {
                UEObjectUtil.EntityPlayQueueAction(leftHandEntity, param, queue);
            }
        }
    }
    public int PlayAtt(string attPath, BelraVex.UEEntity target)
    {
        if (target == null || string.IsNullOrEmpty(attPath)) {
            return -1;
        }
        BelraVex.UEActorEntity entity = GetActiveEntity(false);
        if (entity == null) {
            return -1;
        }      

        BelraVex.UEActionParam actionParam = new BelraVex.UEActionParam(attPath);
        actionParam.playTime = 0;
        actionParam.restart = true;
        actionParam.targetentityid = target.ID;

        actionParam.shakecamera = IsHostPlayer();
        actionParam.effectlv = GetEffectLvl();
        actionParam.showeffect = CanShowSkillEffect();
        actionParam.hidehiteffect = !CanShowHitEffect();
        
        return entity.PlayAttackActionByName(actionParam);

    }
    public override void PlaySkillAction(string actname, bool restart = false, int time = 0, SkillATTParam att = null)
    {
        BelraVex.UEActorEntity entity = GetActiveEntity(false);
        if (entity == null) {
            return;
        }
        // The first skill unpauses the effect-check counter. From then on Tick fills it, and
        // CanShowSkillEffect waits for it to be full for other players on low-level devices.
        if (effectCnt != null && effectCnt.pause) {
            effectCnt.pause = false;
        }
        BelraVex.UEActionParam actionParam = new BelraVex.UEActionParam(actname);
        actionParam.playTime = time;
        actionParam.restart = restart;
        actionParam.targetentityid = att != null ? att.GetTargetID() : 0;
        actionParam.targetPos = att != null ? att.targetPos : Vector3.zero;

        actionParam.shakecamera = IsHostPlayer();
        actionParam.effectlv = GetEffectLvl();
        actionParam.showeffect = CanShowSkillEffect();
        actionParam.hidehiteffect = !CanShowHitEffect();
        UEObjectUtil.EntityPlayQueueAction(entity, actionParam, false);
        SyncWeaponAction(actionParam, false);       
    }

    private BelraVex.EffectLV GetEffectLvl() {
        // Only the host can get NORMAL, when GeneralLevel is 1 or 2. Level 0, higher levels, other
        // players and a missing config all get LESS.
        UEConfig config = UEGlobal.GetConfig();
        if (config == null) {
            return BelraVex.EffectLV.LESS;
        }
        if (IsHostPlayer()) {
            switch (config.SysSet.GeneralLevel) {
                case 0:
                    return BelraVex.EffectLV.LESS;
                case 1:
                case 2:
                    return BelraVex.EffectLV.NORMAL;
                default:
                    break;
            }
        }
        else {
            return BelraVex.EffectLV.LESS;
        }
        return BelraVex.EffectLV.LESS;
    }
    private bool CanShowHitEffect() {
        // Hit effects need a visible player, a config and fast mode off. Players other than the
        // host also need GeneralLevel 2 or higher.
        if (!Visible) {
            return false;
        }
        UEConfig config = UEGlobal.GetConfig();
        if (config == null) {
            return false;
        }
        if (config.SysSet.FastMode) {
            return false;
        }
        if (!IsHostPlayer() && config.SysSet.GeneralLevel < 2) {
            return false;
        }
        return true;
    }
    private bool CanShowSkillEffect() {
        if (!Visible) {
            return false;
        }
        
        bool isShow = true;
        // On low-level devices other players lose skill effects while the effect counter is not
        // full, when the map player list is unavailable, or when more players are on the map than
        // the limit. The limit is 10 unless the setting overrides it.
        if (UEGlobal.IsLowLevelDevice() && IsElsePlayer()) {
            UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
            int maxShowEffectPlayerNum = 10;
            UESystemSettingConfig settingConfig = UEXmlConfigMan.GetInstance().GetConfig<UESystemSettingConfig>(UEXmlConfigMan.ConfigType.SystemSetting);
            if (settingConfig != null) {
                maxShowEffectPlayerNum = settingConfig.mLowLevelSetting.maxShowEffectPlayerNum;
            }
            if (playerMan == null || playerMan.GetMapPlayer() == null || !effectCnt.IsFull() || playerMan.GetMapPlayer().Count > maxShowEffectPlayerNum) {
                isShow = false;
            }
        }
        
        return isShow;
    }
    public void PlayPreviewSkillAction(string actname, bool restart = false,int time =0, SkillATTParam att=null) {
        // Same as PlaySkillAction but with the PREVIEW effect level, and without unpausing the
        // effect counter or applying the visibility rules.
        BelraVex.UEActorEntity entity = GetActiveEntity(false);
        if (entity == null) {
            return;
        }
        BelraVex.UEActionParam actionParam = new BelraVex.UEActionParam(actname);
        actionParam.playTime = time;
        actionParam.restart = restart;
        actionParam.targetentityid = att != null ? att.GetTargetID() : 0;
        actionParam.targetPos = att != null ? att.targetPos : Vector3.zero;
        actionParam.shakecamera = IsHostPlayer();
        actionParam.effectlv = BelraVex.EffectLV.PREVIEW;
        UEObjectUtil.EntityPlayQueueAction(entity, actionParam, false);
        SyncWeaponAction(actionParam, false); 
    }
    public void PlayStandAction(bool born = false, bool revive = false)
	{
        // Dying and fighting stands are used only when weapons are attached; a fighting player
        // floating uses the float stand. Without weapons the plain stand plays.
        UEPlayerDef.PLAYER_ACTION standAct = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
        GameObject left, right;
        if (GetWeaponAttacher(out left, out right)) {
            if (IsDying()) {
                standAct = UEPlayerDef.PLAYER_ACTION.ACT_DYING_STAND;
            }else if (ShouldPlayFightingAction()) {                
                standAct = (IsFloating() ? UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_STAND : UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_STAND);
            }
        }
        // On revive the revive clip restarts and the stand is queued after it.
        if (revive) {
            PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_REVIVE, false, true);
            PlayAction(standAct, true);
        }
        else {
            PlayAction(standAct);
        }        
    }

    public void PlayMoveAction(Vector3 moveDir,float playSpeed=1.0f)
	{
		// Mounted players always request ACT_RUN, which PlayAction maps to the mount. On foot, no
		// weapon gives the common run.
		UEPlayerDef.PLAYER_ACTION moveAct = UEPlayerDef.PLAYER_ACTION.ACT_RUN;
		if(MountID==0)
		{
            GameObject left, right;

            if (!GetWeaponAttacher(out left, out right)) {
                moveAct = UEPlayerDef.PLAYER_ACTION.ACT_COMMON_RUN;
            }
            else if (LockingFace) {
                // With locked facing, the angle between facing and movement selects the clip.
                // Under 30 degrees is forward and over 150 is backward. In between, the side comes
                // from the right vector: moving 90 degrees to the right gives a positive dot
                // product and the right-strafe clip.
                float angle = Vector3.Angle(GetDir(), moveDir);
                if (IsDying()) {
                    if (angle < 30.0f) {
                        moveAct = UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_F;
                    } else if (angle > 150.0f) {
                        moveAct = UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_B;
                    } else if (Vector3.Dot(GetRight(), moveDir) > 0)
                    {
                        moveAct = UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_R;
                    }
                    else
                    {
                        moveAct = UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_L;
                    }
                }
                else if (ShouldPlayFightingAction()) {
                    if (IsFloating()) {
                        if (angle < 30.0f) {
                            moveAct = UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_F;
                        }
                        else if (angle > 150.0f) {
                            moveAct = UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_B;
                        }
                        else if (Vector3.Dot(GetRight(), moveDir) > 0) {
                            moveAct = UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_R;
                        }
                        else {
                            moveAct = UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_L;
                        }
                    }
                    else if (angle < 30.0f) {
                        moveAct = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_F;
                    }
                    else if (angle > 150.0f) {
                        moveAct = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_B;
                    }
                    else if (Vector3.Dot(GetRight(), moveDir) > 0) {
                        moveAct = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_R;
                    }
                    else {
                        moveAct = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_L;
                    }
                }
            } else {
                // Without locked facing, a dying player uses a dying run and a fighting player a
                // common or float run; otherwise ACT_RUN stays.
                if (IsDying()) {
                    moveAct = ShouldPlayFightingAction() ? UEPlayerDef.PLAYER_ACTION.ACT_DYING_COMMON_RUN : UEPlayerDef.PLAYER_ACTION.ACT_DYING_RUN;
                }
                else if (ShouldPlayFightingAction()) {
                    moveAct = IsFloating() ? UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_COMMON_RUN : UEPlayerDef.PLAYER_ACTION.ACT_COMMON_RUN;
                }
            }
		}
        // Inside a home instance every move becomes the home walk at normal speed, overriding all
        // choices above.
        if (UEGlobal.GetHomelandMan()!=null && UEGlobal.GetHomelandMan().IsInHomeInstance()) {
            moveAct = UEPlayerDef.PLAYER_ACTION.ACT_HOME_WALK;
            playSpeed = 1.0f;
        }

       PlayAction(moveAct,false,false,0,playSpeed);
	}

	public void PlaySpecialPathMoveAction(BelraVex.SPECIAL_MOVE spmove)
	{
		// A repeated request for the current special move plays nothing, so per-tick calls do not
		// restart the clip.
		if(mSpeicalPathMoveFlag == spmove)
        {
			return;
        }

		UEPlayerDef.PLAYER_ACTION moveAct = UEGlobal.GetActionNames().GetSpecialPathMoveAction(spmove);
		PlayAction(moveAct);
		mSpeicalPathMoveFlag = spmove;
	}

	public override void Release()
	{
        // Interactions and bindings are ended first, while the entities they detach from still
        // exist.
        if (furnitureInteract.isInFurnitureInteraction())
            EndFurnitureInteraction();
		if(BindMode == UEPlayerDef.BIND_MODE.BIND_HUG)
        {
            BindBuddy(0);
        }
        if (isMultiMountLeader())
            LeaderRemoveBind();
        if (Servant != null) {
            Servant.Release();
            Servant = null;
        }
        if (Following != null) {
            Following.Release();
            Following = null;
        }
        // Texture references are dropped and both callbacks and assets released before the names
        // are cleared, so no callback can refill them after release.
        weaponEffectTex = null;
        weaponDistortTex = null;
        if (!string.IsNullOrEmpty(weaponEffectTexResName)) {
            BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(weaponEffectTexResName, GetWeaponEffectTexCallBack);
            BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(weaponEffectTexResName);
            weaponEffectTexResName = string.Empty;
        }
        if (!string.IsNullOrEmpty(weaponDistortTexResName)) {
            BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(weaponDistortTexResName, GetWeaponDistortTexCallBack);
            BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(weaponDistortTexResName);
            weaponDistortTexResName = string.Empty;
        }
        weaponEffectTexResName = string.Empty;
        weaponDistortTexResName = string.Empty;
        if (weaponEnhanceEffectL != null) {
            weaponEnhanceEffectL.Destroy();
        }
        if (weaponEnhanceEffectR != null) {
            weaponEnhanceEffectR.Destroy();
        }
        // All five entities are deleted, including ones that may be null, and the references are
        // cleared afterwards so later calls find none.
        if (BelraVex.BelraVexRoot.Scene != null) {
            BelraVex.BelraVexRoot.Scene.DelEntity(MountEntity);
            BelraVex.BelraVexRoot.Scene.DelEntity(PlayerEntity);
            BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
            BelraVex.BelraVexRoot.Scene.DelEntity(PathMoveEntity);
            BelraVex.BelraVexRoot.Scene.DelEntity(WingEntity);
        }
        if (PlayerMan != null && PlayerMan.masterWorld != null)
            PlayerMan.masterWorld.RemoveShadowCaster(this);

        MountEntity = null;
		PlayerEntity = null;
        ChangedEntity = null;
        PathMoveEntity = null;
        WingEntity = null;
        IsPlayerEntitySet = false;
		base.Release();
	}
    public void SetNewBuffVisualStates(List<byte> newState) {
        // Example: current states {1, 2} and new states {2, 3} add visual 3 and remove visual 1,
        // leaving 2 untouched. Ids without a buff visual config are skipped.
        if (newState == null) {
            return;
        }
        // While the body is not ready the list is only stored; the load callbacks call
        // RefreshBuffVisual, which applies it then.
        if(IsResReady(BelraVex.UEMODEL_TYPE.ENTITY)){
            for (int i = 0; i < newState.Count; ++i) {
                if (!BuffVisualStates.Contains(newState[i])) {
                    UEBuffVisual buffVisual = UEBuffVisualConfig.GetBuffVisualById(newState[i]);
                    if (buffVisual == null) {
                        continue;
                    }
                    HandleBuffVisualChange(buffVisual, true);
                }
            }

            for (int i = 0; i < BuffVisualStates.Count; ++i) {
                if (!newState.Contains(BuffVisualStates[i])) {
                    UEBuffVisual buffVisual = UEBuffVisualConfig.GetBuffVisualById(BuffVisualStates[i]);
                    if (buffVisual == null) {
                        continue;
                    }
                    HandleBuffVisualChange(buffVisual, false);
                }
            }
            UEObjectUtil.SetMatEffect(newState,this);
        }
        BuffVisualStates = newState;
    }
    private void HandleBuffVisualChange(UEBuffVisual buffVisual, bool isAdd) {
        // Adding attaches the effect to the body or the loaded replacement model. Any previous
        // record for the same buff id is removed and replaced, and the buff's action plays.
        if (buffVisual == null) {
            return;
        }
        if (isAdd) {
            BelraVex.UEActorEntity entity = GetBuffVisualEntity();
            if (entity == null) {
                return;
            }
            if (!string.IsNullOrEmpty(buffVisual.effectName)) {
				BelraVex.EffectParam param = new BelraVex.EffectParam();
				param.Name = buffVisual.effectName;
				param.BindPoint = buffVisual.bindPoint;
				param.FollowBindPoint = buffVisual.isFollow;
				// The new effect is added before the old record for this id is removed, so a
				// repeated add replaces the previous effect instead of stacking.
				long gfxID = entity.AddEffect(param);
                BuffVisualGFX buffVisualGFX = null;
                if (DictBuffVisual.TryGetValue(buffVisual.id, out buffVisualGFX)) {
                    if (buffVisualGFX.entity != null) {
                        buffVisualGFX.entity.RemoveEffect(buffVisualGFX.gfxID);
                    }
                    if (!string.IsNullOrEmpty(buffVisual.actName)) {
                        if (buffVisualGFX.entity != null) {
                            buffVisualGFX.entity.StopActionByName(buffVisual.actName);
                        }
                    }
                    DictBuffVisual.Remove(buffVisual.id);
                }
                BuffVisualGFX newBuffVisualGFX = new BuffVisualGFX();
                newBuffVisualGFX.entity = entity;
                newBuffVisualGFX.gfxID = gfxID;
                DictBuffVisual.Add(buffVisual.id, newBuffVisualGFX);
            }
            // A buff with an action but no effect is still recorded with gfxID 0, so removal can
            // stop its action.
            if (!string.IsNullOrEmpty(buffVisual.actName)) {
                PlaySkillAction(buffVisual.actName, true, buffVisual.actDuration);
                if (!DictBuffVisual.ContainsKey(buffVisual.id)) {
                    BuffVisualGFX newBuffVisualGFX = new BuffVisualGFX();
                    newBuffVisualGFX.entity = entity;
                    newBuffVisualGFX.gfxID = 0;
                    DictBuffVisual.Add(buffVisual.id, newBuffVisualGFX);
                }
            }            

            // The buff scale applies over 500 only while the player is unbound, unmounted and not
            // path-moving. Removing any buff with a non-unit scale returns the scale to 1.
            if (buffVisual.setScale != 1f && (int)BindMode == 0 && MountID == 0 && PathMoveTID == 0) {
                SetDestObjScale(buffVisual.setScale, 500);
            }
        }
        else {
            BuffVisualGFX buffVisualGFX = null;
            if (DictBuffVisual.TryGetValue(buffVisual.id, out buffVisualGFX)) {
                if (buffVisualGFX.entity != null) {
                    buffVisualGFX.entity.RemoveEffect(buffVisualGFX.gfxID);
                }
                if (!string.IsNullOrEmpty(buffVisual.actName)) {
                    if (buffVisualGFX.entity != null) {
                        buffVisualGFX.entity.StopActionByName(buffVisual.actName);
                    }
                }
                DictBuffVisual.Remove(buffVisual.id);
            }
            if (buffVisual.setScale != 1f) {
                SetDestObjScale(1f, 500);
            }
            
        }
    }	
	public virtual void Damaged(long idFrom,int nDamage, UENetDef.GP_DAMAGE_FLAG flags)
	{
        UEBubbleDecalList.BUBBLE_TYPE bubbleType = UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_UNKNOWN;

        // Only a flags value exactly equal to GP_DAMAGE_NORMAL adds the skill-damage bubble. The
        // remaining flags are tested as individual bits and combined into one bubble type.
        if (flags == UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_NORMAL)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_SKILL_DAMAGE;
        }

        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_CRIT) != 0)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_CRITICAL_STRIKE;
        }

        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_MISS) != 0)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HITMISSED;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_IMMUNE) != 0)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_IMMUNE;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_INVINCIBLE) != 0)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_INVINCIBLE;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_PIERCE) != 0)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_PIERCE;
        }

        AddBubbleText(bubbleType, nDamage.ToString(), idFrom);
	}

    public virtual void Healed(long idFrom, int healLife) {
        // Zero or negative heals show nothing. Heals appear at the name bone, with idFrom -1 and
        // debuff 0.
        if (healLife <= 0) {
            return;
        }
        UEBubbleDecalList.BUBBLE_TYPE bubbleType = UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HEAL;        
        AddBubbleText(bubbleType, healLife.ToString(), -1, 0);      
    }

    public void AddBubbleText(UEBubbleDecalList.BUBBLE_TYPE bubbleType, string content, long idFrom = -1L, int debuff = -1)
    {
        Vector3 headPos = GetPos(); 
        // idFrom -2 places the bubble at the footsteps bone and other negative ids at the name
        // bone. A known source object uses the body's hang point nearest to it; otherwise the
        // player's own position is used.
        if (idFrom < 0) {
            Transform trans;
            if (PlayerEntity != null) {
                if (idFrom == -2L) {
                    trans = PlayerEntity.GetModelTransform("Bip001 Footsteps");
                }
                else {
                    trans = PlayerEntity.GetModelTransform("NAME");
                }
                if (trans != null) {
                    headPos = trans.position;
                }
            }
        }
        else {
            UEObject targetObj = UEGlobal.GetObj(idFrom);
            if (targetObj != null) {
                Transform trans = (PlayerEntity != null) ? PlayerEntity.GetNearestBJHangPoint(targetObj.GetPos()) : null;
                headPos = (trans != null) ? trans.position : GetPos();
            }
        }        

        // Every bubble is drawn at scale 0.5 with the color from the overridable
        // GetBubbleTextColor, which defaults to red.
        UEBubbleDecalList.BubbleArg arg = new UEBubbleDecalList.BubbleArg();
        arg._type = bubbleType;
        arg._content = content;
        arg._col = GetBubbleTextColor(bubbleType);
        arg._pos = headPos;
        arg._scale = 0.5f;
        arg._idFrom = idFrom;
        arg.debuff = debuff;

        UEBubbleDecalMan.GetInstance().ShowBubbleDecal(arg);
    }

    protected virtual UnityEngine.Color GetBubbleTextColor(UEBubbleDecalList.BUBBLE_TYPE type)
    {
        return Color.red;
    }

    public override bool IsDying()
    {
        return DoHaveState((ulong)ObjectState.STATE_DYING);
    }

    public bool IsFloating()
    {
        return (DoHaveState((ulong)ObjectState.STATE_FLOATING));
    }
    
	public bool IsInLeagueWarState()
	{
		return ( DoHaveState ((ulong)ObjectState.STATE_LEAUGE_WAR));
	}

    public void UpdateCureCounter(uint deltime) {
        // The cure counter advances until full and is then dropped, so it counts down only once
        // per assignment.
        if (CureParam != null && CureParam.cureCnt != null) {
            CureParam.cureCnt.IncCounter(deltime);
            if (CureParam.cureCnt.IsFull()) {
                CureParam.cureCnt = null;
            }
        }
    }
    public virtual void SetBeingCured(long idDoctor,uint time = 4000)
    {        
        // Records who is curing this player; the time argument is not used here.
        CureParam.isBeingCured = true;
        CureParam.idDoctorPlayer = idDoctor;
    }

    public virtual void SetCuringDying(long idDying, uint time = 4000)
    {
        // Records the dying target, faces it for time and plays the curing action.
        CureParam.isCuringOther = true;
        CureParam.idDyingPlayer = idDying;
        LockFaceTo(idDying,time);
        PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_CURING);
    }

	public virtual void StopBeingCured()
	{
        // Clears one bit of States and resets every cure field, including the counter.
        States &= ~(4294967296ul);
        CureParam.Reset();
	}

	public virtual void StopCuringDying()
	{
        // Releases the face lock before resetting and stopping the curing action.
        LockFaceTo(0, 0);
        CureParam.Reset();
        
        StopAction(UEPlayerDef.PLAYER_ACTION.ACT_CURING);
	}

    public override BelraVex.UEActorEntity GetActiveEntity(bool excluderide = false) {
        // Priority order: a loaded replacement model, then a loaded path-move vehicle, then a
        // loaded mount, then the body. excluderide skips vehicle and mount, and the result can be
        // null when no body exists.
        BelraVex.UEActorEntity ret = PlayerEntity;
        if (ChangedEntity != null && ChangedEntity.IsLoaded()) {
            ret = ChangedEntity;
        }
        else {
            if (!excluderide) {

                if (PathMoveEntity != null && PathMoveEntity.IsLoaded()) {
                    ret = PathMoveEntity;
                }
                else if (MountEntity != null && MountEntity.IsLoaded()) {
                    ret = MountEntity;
                }
            }            
        }        
        return ret;
    }

	public BelraVex.UEActorEntity GetBuffVisualEntity() {
		// Buff visuals go on the body, or on the replacement model when it is loaded, but never on
		// mounts or path-move vehicles.
		BelraVex.UEActorEntity ret = PlayerEntity;
		if (ChangedEntity != null && ChangedEntity.IsLoaded()) {
			ret = ChangedEntity;
		}
		return ret;
	}

	public virtual void StartGatherOperation(long mid, uint time=2000, string actionSkill = "")
    {
        // The gather target is faced for time. Mounted players start gathering without any
        // animation; otherwise a custom action name plays as a skill and an empty one plays the
        // standard gather.
        GatherParam.GatherActionName = actionSkill;
        GatherParam.isGathering = true; 
        GatherParam.midGathering = mid;
        GatherParam.midToGather = 0;
        LockFaceTo(mid, time);

        if (MountID == 0) {
            if (GatherParam.GatherActionName == string.Empty || GatherParam.GatherActionName == null) {
                PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_GATHER);
            }
            else {
                PlaySkillAction(actionSkill);
            }
        }        
    }

	public virtual void StopGatherOperation()
	{
        // A custom gather action is stopped by name and the standard one via StopAction, then all
        // gather fields reset. Nothing is reset when the body is missing.
        if(PlayerEntity == null) {
            return;
        }
        if (GatherParam.GatherActionName != string.Empty && GatherParam.GatherActionName != null) {
            PlayerEntity.StopActionByName(GatherParam.GatherActionName);
        }
        else {
            StopAction(UEPlayerDef.PLAYER_ACTION.ACT_GATHER);
        }
        GatherParam.Reset();
	}

	public virtual void EndGatherOperation()
	{
        // Performs the same steps as StopGatherOperation.
        if(PlayerEntity == null) {
            return;
        }
        if (GatherParam.GatherActionName != string.Empty && GatherParam.GatherActionName != null) {
            PlayerEntity.StopActionByName(GatherParam.GatherActionName);
        }
        else {
            StopAction(UEPlayerDef.PLAYER_ACTION.ACT_GATHER);
        }
        GatherParam.Reset();
	}

	/// <summary>
	/// Cure state for both roles; ids are -1 when unset and cureCnt null when no counter runs.
	/// </summary>
	public class CURE_RELATE_PARAM
	{
        public bool isBeingCured;
        public long idDoctorPlayer;
        public bool isCuringOther;
        public long idDyingPlayer;
        public UECounter cureCnt;
		public CURE_RELATE_PARAM()
		{
			Reset();
		}
		public void Reset()
		{
            isBeingCured = false;
            idDoctorPlayer = -1;
            isCuringOther = false;
            idDyingPlayer = -1;
            cureCnt = null;
		}
	}

	/// <summary>
	/// Gather state; cntStart is created once with period 1000 and reset on each Reset.
	/// </summary>
	public class GATHER_PARAM
	{
        public bool isGathering;
        public long midGathering;
        public long midToGather;
        public UECounter cntStart;//收集动作进行中时阻止角色操作
        public string GatherActionName;
		public GATHER_PARAM()
		{
			cntStart = new UECounter();
            cntStart.period = 1000;
			Reset();
		}
		public void Reset()
		{
            GatherActionName = string.Empty;
            isGathering = false;
            midGathering = 0;
            midToGather = 0;
			cntStart.Reset();
		}
	}
    void TickBuff(uint deltime) {
        // Only unpaused buff counters count down, and null entries or entries without a counter
        // are skipped.
        if (mLstBuffInfo != null) {
            for (int i = 0, icount = mLstBuffInfo.Count; i < icount; ++i) {
                BuffInfo buffInfo = mLstBuffInfo[i];
                if (buffInfo != null && buffInfo.buffCounter != null && !buffInfo.buffCounter.pause) {
                    buffInfo.buffCounter.DecCounter(deltime);
                }
            }
        }
    }
    public void OnBuffTakeEffect(ushort buffId) {
        // A bubble appears only when the buff has both a take-effect text and a buff record; the
        // record's debuff value is passed through.
        string buffDes = UEBuff.GetBuffTakeEffectDesById(buffId);
        SkillExpTypes.SKILL_BUFF data1 = UEBuff.GetBuffById(buffId);
        if (!string.IsNullOrEmpty(buffDes)  && data1!=null) {
            AddBubbleText(UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_BUFF, buffDes,-1,data1.debuff);
        }
    }
    public void OnFightBubbleNotify(UENetDef.GP_DAMAGE_FLAG flags)
    {
        // The bubble type combines immune, invincible and miss bits with no number. Invincibility
        // also flashes the active entity for 0.3.
        UEBubbleDecalList.BUBBLE_TYPE bubbleType = UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_UNKNOWN;
        
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_IMMUNE) != 0)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_IMMUNE;
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_INVINCIBLE) != 0)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_INVINCIBLE;
            BelraVex.UEActorEntity entity = GetActiveEntity(false);
            if (entity != null) {
                entity.Invincible(0.3f);
            }
        }
        if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_MISS) != 0)
        {
            bubbleType |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HITMISSED;
        }
        AddBubbleText(bubbleType, string.Empty,-1,-1);
    }

    public bool DoHaveBuff(uint buffId) {
        // Linear search by buff id; a null list means no buffs.
        if (mLstBuffInfo == null) { 
            return false; 
        }
        for (int i = 0, icount = mLstBuffInfo.Count; i < icount;++i) {
            if (mLstBuffInfo[i].id == buffId) {
                return true;
            }
        }
        return false;
    }

    public BuffInfo GetBuffInfo(uint buffId) {
        if(mLstBuffInfo==null){
            return null;
        }
        for(int i=0,icount=mLstBuffInfo.Count;i<icount;++i){
            if(mLstBuffInfo[i].id==buffId)
            {
                return mLstBuffInfo[i];
            }
        }
        return null;
    }

	public override void GetHDirToSelTarget(ref UnityEngine.Vector3 dir)
	{
        // The direction to the selected target is flattened to the horizontal plane and not
        // normalized. A missing target leaves dir unchanged.
        UEObject targetObj = UEGlobal.GetObject(GetSelTarget());
        if(targetObj !=null){
			UnityEngine.Vector3 delDir = targetObj.GetPos() - GetPos();
			delDir.y = 0.0f;
			dir = delDir;
        }
	}

    protected override void OnObjScaleChanged()
    {
        // The body entity's scale follows the object scale uniformly on all three axes.
        base.OnObjScaleChanged();
        if (PlayerEntity == null)
            return;
        Vector3 s = GetObjScale() * Vector3.one;
        PlayerEntity.Scale = s;
    }

    public override void ChangeShape(uint tid)
    {
        // A request for the shape already in effect stops after the base call.
        base.ChangeShape(tid);

        if (ChangedShapeConf != null && ChangedShapeConf.id == tid) {
            return;
        }

        // Leaving a shape rebuilds the name plate on the body and drops ground-normal use. A
        // type-1 replacement model is deleted with the stand action played; a type-0 shape is
        // undone through SimpleChangeShape(null).
        if (ChangedShapeConf != null && tid == 0) {
            Transform nameTrans = null;
            if (PlayerEntity != null) {
                nameTrans = PlayerEntity.GetModelTransform("NAME");
                CreateTextMan(nameTrans);
            }

            UseGroundNormal = false;
            if (ChangedShapeConf.transform_type == 1) {
                BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
                ChangedEntity = null;
                PlayStandAction(false,false);
            }else if(ChangedShapeConf.transform_type == 0){
                SimpleChangeShape(null);
            }
            UpdateShowEntity();
        }
        // The new tid is stored for Tick, which applies it once the entity is ready. A nonzero tid
        // sets one bit of States and loads the config; 0 clears that bit and the config.
        mShapeTidToChange = tid;
        if (tid > 0) {
            States |= 2ul;
            DATA_TYPE dt;
            ChangedShapeConf = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as BODY_TRANSFORM_CONFIG;
        }
        else {
            States &= ~2ul;
            ChangedShapeConf = null;
        }
        RefreshBuffVisual();
    }

    public void SimpleChangeShape(BODY_TRANSFORM_CONFIG conf) {
        // The current skin, or a still-pending skin while invisible, is queued again so Tick's
        // ShowSkin re-evaluates it against the new shape config.
        uint tidSkin = SkinID;
        if (!Visible && mNewSkinID > 0) {
            tidSkin = mNewSkinID;
        }
        SetNewSkin(tidSkin);

        // While invisible, pending equipment is seeded from Equips unless an update is already
        // pending. Setting every mask bit then forces Tick to run ShowEquipments with the new
        // shape.
        if (!Visible) {
            for (int i = 0; i < Equips.Length; ++i) {
                mNewEquips[i] = (mNewEquipMask > 0) ? mNewEquips[i] : Equips[i];
            }
        }        
        mNewEquipMask = uint.MaxValue;
        if (IsHostPlayer()) {
            BelraVex.UELogMan.LogMsg(string.Format("Host Simple Change Shape, mask {0}", mNewEquipMask));
        }

        // Weapon effect and wings are re-evaluated against the shape config right away.
        ShowWeaponEffect(conf);
        SetWing(WingID, conf);
    }

    private string GetPateName() {
        // A shape with a name text id shows that text over the head instead of the player name.
        if (ChangedShapeConf != null && ChangedShapeConf.transform_name_text_id > 0) {
            return UEGlobal.GetDataMan().GetTextByID(ChangedShapeConf.transform_name_text_id);
        }
        return Name;
    }

    protected override void TickPateText() {
        base.TickPateText();

        if (HeadDlgMan != null) {
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Name, GetPateName());                            
            // The name line is hidden while RenameTime is 0.
            if (RenameTime == 0) {
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, false);
            }
            else {
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, true);
            }

            if (UEGlobal.GetConfig().DebugSet.showID) {
                HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.ID, "ID:" + CID);
            }

            if (mLeague != null && !string.IsNullOrEmpty(mLeague.GetName())) {

                string casteStr = string.Empty;
                // The caste name is added to the league line only for caste values above 1; lower
                // values show the league name with an empty caste part.
                if ((int)LeagueCaste > 1) {
                    casteStr = UELeagueUtils.GetCasteName((int)(LeagueCaste));
                }
                
                string leagueName = string.Format(UEGlobal.GetString("LEAGUE_NAME_FORMAT"), mLeague.GetName(), casteStr);
                HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.LeagueName, leagueName);
                HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.LeagueName, GetLeagueNameColor());
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.LeagueName,true);
            }
            else {
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.LeagueName, false);
            }

            if (mTitleInfo != null) {
                bool result = HeadDlgMan.SetTitleID(UEHeadDlgMan.HeadDlgType.PlayerTitle, mTitleInfo.id, CID);
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.PlayerTitle,result);
            }
            else {
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.PlayerTitle, false);
            }
        }

		TickHeadTeamFlag();
    }

    public virtual Color32 GetLeagueNameColor()
    {
        if (mLeague != null && UEGlobal.IsLeagueOccupation(mLeague.mID)) {
            
            if (UEGlobal.GetOccupationLeagueID(9) == mLeague.mID)//NUL占领者队伍
            {
                return UEUtility.GetLeagueNameColor(1);//NUL占领者色
            }

            return UEUtility.GetLeagueNameColor(2);//占领者色
        }

        return UEUtility.GetLeagueNameColor(0);//普通色
    }

    private void SetPathMoveModel(int type, string path){
        // Repeating the current type and path does nothing, so per-checkpoint calls with the same
        // model keep it loaded.
        if (type == mPathMoveModelType && path == mPathMoveModelPath) {
            return;
        }
        mLastPathMoveAct = UEPlayerDef.PLAYER_ACTION.ACT_INVALID;
        bool resetChangeModel = false;
        // The previous model is removed first. A type-1 model frees ChangedEntity and marks that a
        // shape model may need reloading; a type-2 vehicle is detached from the body and deleted.
        if (mPathMoveModelType == 1) {
            if (ChangedEntity != null) {
                BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
                ChangedEntity = null;
                mPathMoveChangeShape = false;
                resetChangeModel = true;
            }
        }
        else if (mPathMoveModelType == 2) {
            if (PathMoveEntity != null) {
                if (PathMoveEntity.IsLoaded() && PlayerEntity != null) {
                    if (PathMoveType == 1) {
                        PathMoveEntity.DettachEntityHanger("Stander");
                    }
                    else {
                        PathMoveEntity.DettachEntityHanger("Rider");
                    }
                    PlayerEntity.Parent = ObjTransform;
                }
                BelraVex.BelraVexRoot.Scene.DelEntity(PathMoveEntity);
                PathMoveEntity = null;
            }
        }
        mPathMoveModelType = type;
        mPathMoveModelPath = path;
        if (mPathMoveModelType != 0 && !string.IsNullOrEmpty(mPathMoveModelPath)) {
            if (mPathMoveModelType == 1) {
                LoadChangedModel(mPathMoveModelPath);
                mPathMoveChangeShape = true;
                resetChangeModel = false;
            }
            else if (mPathMoveModelType == 2) {
                if (PathMoveEntity == null) {
                    PathMoveEntity = BelraVex.BelraVexRoot.Scene.AddActor("PathMoveEntity");
                }
                PathMoveEntity.OnLoadResource = OnPathMoveModelLoaded;
                PathMoveEntity.PathName = mPathMoveModelPath;
                PathMoveEntity.Load();
            }
        }
        // When a type-1 path model replaced a whole-body shape model and no new type-1 model was
        // loaded, the shape's own model is reloaded.
        if (resetChangeModel) {
            if (ChangedShapeConf != null && ChangedShapeConf.transform_type == 1) {
                string modelpath = UEGlobal.GetDataMan().GetPathByID(ChangedShapeConf.whole_trans_model);
                LoadChangedModel(modelpath);
            }
        }
    }

    public virtual bool SetPathMove(uint tid, int idx){
        // Checkpoint indexes 0 to 4 are accepted. A missing config or any other index stops the
        // path move, clears the special flag and removes the path model.
        PATH_MOVE_CONFIG pathmove = UEDataUtil.GetPathMoveConfig(tid);
        if (pathmove == null || idx < 0 || idx >= 5) {
            PathMoveTID = 0;
            mSpeicalPathMoveFlag = BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
            SetPathMoveModel(0, null);
            return false;
        }
        PathMoveIndex = idx;
        PathMoveTID = tid;
        
        // Movement type and model come from the checkpoint at idx, so each checkpoint can switch
        // between standing and riding vehicles.
        PathMoveType = pathmove.check_points[idx].move_env;
        string modelpath = UEGlobal.GetDataMan().GetPathByID(pathmove.check_points[idx].path_move_model);
        SetPathMoveModel(pathmove.check_points[idx].model_use_type, modelpath);

        return true;
    }

    public virtual void OnEndPathMove()
    {
        // Index -1 takes the invalid branch of SetPathMove, which removes the model. The line
        // after it clears one bit of States.
        SetPathMove(0, -1);
        States &= ~549755813888ul;
    }

	//在外部的这个Tick函数中调用开始摆pathmove的姿势和动作
    private void StartPathMoveActions()
    {
        // Runs only while mLastPathMoveAct is still ACT_INVALID and the model for the current
        // path-move type is loaded. Its effect is to reset the special-move flag so the next
        // special action plays.
        if (mLastPathMoveAct != UEPlayerDef.PLAYER_ACTION.ACT_INVALID)
        {
            return;
        }

        if (mPathMoveModelType == 1) {
            if (ChangedEntity == null || !ChangedEntity.IsLoaded()) {
                return;
            }
        }
        else if (mPathMoveModelType == 2) {
            if (PlayerEntity == null || !PlayerEntity.IsLoaded() ||
                PathMoveEntity == null || !PathMoveEntity.IsLoaded()) {
                return;
            }
        }

		//resetspecialpathmoveflag
		mSpeicalPathMoveFlag = BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
    }

	public void StartPathMovePose(Vector3 movedir)
	{
		// The lean is the arcsine of the direction's vertical part, clamped to ±45 degrees.
		// Example: a y of 0.5 gives 30 degrees. Facing uses the flattened direction.
		float headyaw = UEUtility.Vector3ToYaw(movedir);
		UEUtility.ClampYaw(ref headyaw);
		PathMoveLean = Mathf.Asin(movedir.y);
		if(PathMoveLean < BelraVex.UEMathUtil.DegreeToRadian(-45f)){
			PathMoveLean = BelraVex.UEMathUtil.DegreeToRadian(-45f);
		}
		else if(PathMoveLean > BelraVex.UEMathUtil.DegreeToRadian(45f)){
			PathMoveLean = BelraVex.UEMathUtil.DegreeToRadian(45f);
		}

		UnityEngine.Vector3 interdir = movedir;
		interdir.y = 0.0f;
		interdir.Normalize();
		SetDir(interdir);
		StartPathMoveActions();
	}

	public void TickPathMoveGround(UnityEngine.Vector3 pushdir, BelraVex.SPECIAL_MOVE spmove)
	{
		// Ground path moves turn toward pushdir over 100 and play the special move action.
		SetDestDir( pushdir,100);
		PlaySpecialPathMoveAction(spmove);
	}

	public void TickPathMoveFlyPose(uint deltime, UnityEngine.Vector3 dir, BelraVex.SPECIAL_MOVE spmove)
	{
		// deltime is converted to seconds; the lean and push steps below scale with it.
		float sec = ((float)deltime)*0.001f;

		UnityEngine.Vector3 moveDir = dir;
		moveDir.Normalize();

		//time to calculate new dir
		UnityEngine.Vector3 newDir = moveDir;
		UnityEngine.Vector3 up = UnityEngine.Vector3.up;

		newDir.y = 0f;
		newDir.Normalize();

		float headyaw = UEUtility.Vector3ToYaw(GetDir());
		UEUtility.ClampYaw(ref headyaw);
		float yaw = UEUtility.Vector3ToYaw(moveDir);
		UEUtility.ClampYaw(ref yaw);
		

		//yaw angle
		float yawAngel;
		float anglesec;
		float yawdirAngle = headyaw - yaw;
		UEUtility.ClampYaw(ref yawdirAngle);
		yawAngel = (yawdirAngle > 0.0f) ? yawdirAngle : (-yawdirAngle);


		//lean
		float desiredAnlgeRad = Mathf.Asin(moveDir.y);
		// The wanted lean is clamped to ±45 degrees, and anything under 3 degrees snaps to level
		// flight.
		BelraVex.UEMathUtil.Clamp(ref desiredAnlgeRad,BelraVex.UEMathUtil.DegreeToRadian(-45),BelraVex.UEMathUtil.DegreeToRadian(45));
		if (Mathf.Abs(desiredAnlgeRad) < BelraVex.UEMathUtil.DegreeToRadian(3))
		{
			desiredAnlgeRad = 0f;
		}
		
		// The lean moves 0.25 radians per second toward the wanted value and snaps when within 0.5
		// degrees. Example: deltime 40 moves it 0.01 radians, so reaching 30 degrees takes about
		// 52 ticks.
		if(Mathf.Abs(desiredAnlgeRad - PathMoveLean) > BelraVex.UEMathUtil.DegreeToRadian(0.5f)){
			PathMoveLean+=((desiredAnlgeRad-PathMoveLean>0f)? 0.25f : -0.25f)*sec;
		}
		else{
			PathMoveLean = desiredAnlgeRad;
		}
		
		// A lean above 0.1 degrees tilts direction and up vector about the horizontal axis
		// perpendicular to travel.
		if(Mathf.Abs(PathMoveLean)>BelraVex.UEMathUtil.DegreeToRadian(0.1f)){
			UnityEngine.Vector3 axis = UnityEngine.Vector3.Cross(newDir,UnityEngine.Vector3.up);
			UnityEngine.Quaternion leanQ = UnityEngine.Quaternion.AngleAxis(BelraVex.UEMathUtil.RadianToDegree(PathMoveLean),axis);
			newDir = leanQ*newDir;
			up = leanQ * up;
		}
		else{
			up = UnityEngine.Vector3.up;
		}

		//push force
		bool targetcrossdir = false;
		bool pushup = false;
		// When the movement turns away from the current facing, the pitch grows toward the side of
		// the turn. Otherwise it decays back toward 0 by the same step.
		if(Vector3.Dot(moveDir,GetDir()) < 0.99999f  && yawAngel > 1){
			targetcrossdir = true;
			Vector3 someaxis = Vector3.Cross(moveDir,GetDir());
			someaxis.Normalize();
			if(Vector3.Dot(someaxis,Vector3.up)>0f){
				pushup = true;
			}
			else{
				pushup = false;
			}
		}
		
		// Example: a yaw difference of 15 gives anglesec 1.5. At deltime 50 the step is 80 degrees
		// in radians times 0.05 times 1.5, about 0.105 radians, so the 40 degree limit is reached
		// after about 7 ticks.
		yawAngel = (yawAngel < 20f)? yawAngel : 20f;
		anglesec = yawAngel/10;
		BelraVex.UEMathUtil.ClampFloor(ref anglesec,0.15f);
		float idealpushpitch = 80f*Mathf.Deg2Rad*sec*anglesec;
		if(targetcrossdir == true){
			if(pushup == true){
				PathMovePushPitch+=idealpushpitch;
			}
			else{
				PathMovePushPitch-=idealpushpitch;
			}
		}
		else{
			if(PathMovePushPitch>idealpushpitch){
				PathMovePushPitch-=idealpushpitch;
			}
			else if(PathMovePushPitch<-idealpushpitch){
				PathMovePushPitch+=idealpushpitch;
			}
			else{
				PathMovePushPitch = 0.0f;
			}
		}
		
		float maxpitch = 40f*Mathf.Deg2Rad;
		if(PathMovePushPitch<-maxpitch){
			PathMovePushPitch=-maxpitch;
		}
		else if(PathMovePushPitch>maxpitch){
			PathMovePushPitch=maxpitch;
		}

		//generate pitch on direction
		if(Mathf.Abs(PathMovePushPitch)>BelraVex.UEMathUtil.DegreeToRadian(1)){
			up = UnityEngine.Quaternion.AngleAxis(BelraVex.UEMathUtil.RadianToDegree(PathMovePushPitch),newDir)*up;
		}

		newDir.Normalize();
		SetDestDir(newDir,up,100);
		PlaySpecialPathMoveAction(spmove);
	}

	public void OnPathMoveFailedAction()
	{
	}

    public void UpdateShowControlBuff(List<BuffInfo> lstbuff) {
        // Picks the displayable control buff with the highest priority, with a longer persistTime
        // breaking ties. Example: priorities 2 and 2 with persist times 5 and 8 choose the second.
        // The head buff cell hides when none qualifies.
        BuffInfo buffinfo = null;
        for (int i = 0, icount = lstbuff.Count; i < icount; ++i) {
            if (lstbuff[i] == null || !lstbuff[i].CanBuffDisplay()) {                
                continue;
            }
            if (lstbuff[i].BuffType != BuffInfo.BUFF_TYPE.CONTROL) {
                continue;
            }
            if (buffinfo == null) {
                buffinfo = lstbuff[i];
            }
            else {
                if (lstbuff[i].priority > buffinfo.priority || (lstbuff[i].priority == buffinfo.priority && lstbuff[i].persistTime > buffinfo.persistTime))
                    buffinfo = lstbuff[i];
            }
        }
        if (HeadDlgMan != null) {
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Buff, (buffinfo != null));
            DlgBuffCell cell = HeadDlgMan.GetBuffCell();
            if (cell != null) {
                cell.SetInfo(buffinfo);
            }
        }
    }

    public override void SetGrayEffect(bool flag) {
        if (PlayerEntity != null) {
            PlayerEntity.ChangeToGray(flag, false);
        }
    }


    public void MountPet(uint tid, bool insight = false){
		UEHostMount mountMan = UEGlobal.GetHostMount();
		if (mountMan == null)
            return;


        // Only a player that is not a passenger, or is its own leader, can mount or dismount this
        // way. tid 0 dismounts and restores the host camera.
        if (MultiMountLeader == 0 || MultiMountLeader == CID) {
            if (tid == 0) {
                GetOffMountController();
                if (IsHostPlayer()) {
                    mountMan.CameraRecover();
                }
            }
            else {
                RideMountController(tid, insight);
            }
        }
    }

    public void MountPetForTaker(bool getOn, bool insight = false) {
        UEHostMount mountMan = UEGlobal.GetHostMount();
        if (mountMan == null)
            return;

        // Passengers leave through GetOffMountTaker or queue a join for Tick through
        // RideMountTaker.
        if (!getOn) {
            GetOffMountTaker();
            if (IsHostPlayer()) {
                mountMan.CameraRecover();
            }
        }
        else {
            RideMountTaker(insight);
        }
    }
    public void ClearCurMount() {
        // The own mount is detached from the rider hanger, deleted, and the body put back under
        // the player's transform.
        if (MountEntity != null) {
            MountEntity.DettachEntityHanger("Rider");
            BelraVex.BelraVexRoot.Scene.DelEntity(MountEntity);
            MountEntity = null;
            if (PlayerEntity != null) {
                PlayerEntity.Parent = ObjTransform;
            }
        }
    }
    public void GetOffMountTaker() {
        // The passenger leaves the leader's seat hanger and seat table, clears its own multi-mount
        // fields and, if it had a MountID, drops it and returns to standing.
        ClearCurMount();
        UEPlayer leader = UEGlobal.GetPlayer(MultiMountLeader);
        if (leader != null && leader.MountEntity != null) {
            leader.MountEntity.DettachEntityHanger(BelraVex.UEModelBoneDef.MulitiRideHanger[MultiMountPos]);
            if (PlayerEntity != null) {
                PlayerEntity.Parent = ObjTransform;
            }            
            leader.MultiMountTakers.Remove(MultiMountPos);
        }
        MultiMountPos = 0;
        MultiMountLeader = 0;
        MultiMountTakers.Clear();
        if (MountID > 0) {
            MountID = 0;
            mCandidateMountID = 0;
            SetUseGroundNormal(false);
            SetPos(GetPos());
            //停止当前动作，继续摆之前的站姿
            PlayStandAction();
        }        
    }

    public void RideMountTaker(bool insight = false) {
        // The actual attach happens in Tick once the leader's mount is loaded.
        ClearCurMount();     
        mCandidateMultiMount = true;
        mRideOnInSight = insight;
        SetUseGroundNormal(false);
    }

    public void GetOffMountController() {
        //drop the takers from multimount
        LeaderRemoveBind();

        ClearCurMount();
        if (MountID > 0) {
            MountID = 0;
            mCandidateMountID = 0;
            SetUseGroundNormal(false);
            SetPos(GetPos());
            //停止当前动作，继续摆之前的站姿
            PlayStandAction();
        }
    }

    public void RideMountController(uint tid, bool insight = false){

        // MountID is set at once, so PlayAction and TestCheckHaveMount see the mount before its
        // model loads in Tick.
        ClearCurMount();

        MountID = tid;
        mCandidateMountID = tid;
        mRideOnInSight = insight;
		SetUseGroundNormal(false);
    }	
    
    public void SetServant(uint shapeid) {
        // Shape 0 releases the servant immediately. Nonzero shapes are built or replaced by Tick
        // once the skin is ready.
        if (shapeid == 0 && Servant != null) {
            Servant.Release();
            Servant = null;
        }

        mCandServantShapeID = shapeid;//用于临时生成客户端侍从
        mServServantShapeID = shapeid;//用于服务器信息传输
    }

    public uint GetServServantShapeID() {
        return mServServantShapeID;
    }
    public void SetFollowing(uint confid) {
        // Config 0 releases the follower. A different config replaces it, and the same config
        // updates it in place.
        if (confid == 0) {
            if (Following != null) {
                Following.Release();
                Following = null;
            }            
            return;
        }
        if (Following != null) {
            if (Following.DataConf == null || Following.DataConf.id != confid) {
                Following.Release();
                Following = null;
            }
        }
        if (Following == null) {
            Following = new UEFollowing();
        }
        Following.SetFollowing(confid, this);
    }
    public void SetWing(uint wingID, BODY_TRANSFORM_CONFIG transinfo) {
        // WingID keeps the player's own wing while a simple shape's wing_id overrides what is
        // shown. A shown ID of 0 removes the wing; a change removes the old one and queues the new
        // one for Tick.
        WingID = wingID;
        uint useWingID = 0;
        if (transinfo != null && transinfo.transform_type == 0 && transinfo.wing_id > 0) {
            useWingID = transinfo.wing_id;
        }
        else {
            useWingID = WingID;
        }        
        if (useWingID == 0) {
            if (WingEntity != null && PlayerEntity != null) {
                PlayerEntity.DettachEntityHanger("Wing");
                BelraVex.BelraVexRoot.Scene.DelEntity(WingEntity);
                WingEntity = null;
            }
            CurShowWingID = 0;
            return;
        }
        if (useWingID != CurShowWingID) {
            CurShowWingID = useWingID;
            if (WingEntity != null && PlayerEntity != null) {
                PlayerEntity.DettachEntityHanger("Wing");
                BelraVex.BelraVexRoot.Scene.DelEntity(WingEntity);
                WingEntity = null;
            }
            mCandidateWingID = CurShowWingID;
        }
    }
    private void GetWeaponEffectTexCallBack(string resName, object res) {
        // Only non-null results are kept, so a failed load leaves the field null and
        // IsWeaponEnhanceTexResReady keeps waiting.
        if (res != null) {
            weaponEffectTex = res as Texture;
        }
    }
    private void GetWeaponDistortTexCallBack(string resName, object res) {
        if (res != null) {
            weaponDistortTex = res as Texture;
        }
    }
    private bool IsWeaponEnhanceTexResReady() {
        // Each texture counts as ready when no name was requested, when the name is just the
        // prefix because the setting had no texture, or when its loaded texture has arrived.
        bool effectTexReady = false;
        bool distortTexReady = false;

        if (string.IsNullOrEmpty(weaponEffectTexResName) || weaponEffectTexResName.Equals("Texture&TexForWeapon&")) {
            effectTexReady = true;
        }
        else if (weaponEffectTex != null) {
            effectTexReady = true;
        }

        if (string.IsNullOrEmpty(weaponDistortTexResName) || weaponDistortTexResName.Equals("Texture&TexForWeapon&")) {
            distortTexReady = true;
        }
        else if (weaponDistortTex != null) {
            distortTexReady = true;
        }        
        return (effectTexReady && distortTexReady);
    }

    public override bool CanSelect()
    {
        return !DoHaveState((ulong)ObjectState.STATE_UNSELECTABLE);
    }

    public int GetReputaionByIndex(UEHostDef.ReputationIndex index){
        // The enum value is used directly as the array index.
        return Reputation[(int)index];
    }

    public void SetLeague(UELeague league) {
        mLeague = league;
    }

    public long GetLeagueID() {
        // A player without a league reports league id 0.
        return (GetLeague() != null) ? GetLeague().GetId() : 0;
    }
    public UELeague GetLeague() {        
        return mLeague;
    }

    public virtual void StartHug(long hug, long hugged)
    {
        // The player whose CID equals hug becomes the hugger and the other the hugged. Each side
        // stores the other's id as its pending buddy.
        mCandBindMode = (CID == hug) ? UEPlayerDef.BIND_MODE.BIND_HUG : UEPlayerDef.BIND_MODE.BIND_HUGGED;
        mCandBindBuddyID = (CID == hug) ? hugged : hug;
    }

    public virtual void StopHug()
    {
        // The hugger unbinds both sides. A hugged player is marked BIND_HUGGED_DETEACH so a later
        // BindBuddy(0) restores its parent.
        if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUG) {
            BindBuddy(0);        
            BindMode = UEPlayerDef.BIND_MODE.BIND_NONE;    
        } else if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED) {
            BindMode = UEPlayerDef.BIND_MODE.BIND_HUGGED_DETEACH;
        }
        BindBuddyID = 0;
        mCandBindBuddyID = 0;
        mCandBindMode = UEPlayerDef.BIND_MODE.BIND_NONE;
    }

    public bool BindBuddy(long idbuddy)
    {
        // Returns false while the body is unloaded, so Tick retries the pending bind.
        if (PlayerEntity == null || !PlayerEntity.IsLoaded()) {
            return false;
        }

        // An id of 0 or below unbinds. The hugger detaches the partner and tells it to unbind,
        // placing a host partner at the server position; a hugged player goes back under its own
        // transform.
        if (idbuddy <= 0) {
            if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUG) {
                PlayerEntity.StopAllMaterialChanges();
                PlayerEntity.DettachEntityHanger("Hug");

                UEPlayer buddy = (PlayerMan != null ? PlayerMan.GetPlayer(BindBuddyID) : null);
                if (buddy != null) {
                    buddy.BindBuddy(0);
                    if (buddy.IsHostPlayer()) {
                        buddy.SetPos(GetServerPos());
                    }
                }                
            } else if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED_DETEACH){
                PlayerEntity.Parent = ObjTransform;
                UpdateShowEntity();
                StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);//停止上层动作，特殊处理。
            }
            BindMode = UEPlayerDef.BIND_MODE.BIND_NONE;
            BindBuddyID = 0;
            PlayStandAction();
            if (IsHostPlayer() && BindMode != UEPlayerDef.BIND_MODE.BIND_NONE) {
                UERobot robot = UEGlobal.GetRobot();
                if(robot!=null)
                    robot.SetRun(false);
            }
            return true;
        }
        // Only the hugging side performs the attach; the hugged side returns true so Tick drops
        // its request.
        if(mCandBindMode != UEPlayerDef.BIND_MODE.BIND_HUG){
            return true;
        }
        UEPlayer bindTarget = (PlayerMan != null ? PlayerMan.GetPlayer(idbuddy) : null);
        if (bindTarget == null || bindTarget.PlayerEntity == null || !bindTarget.PlayerEntity.IsLoaded()) {
            return false;
        }        

        // The partner is attached at the hug hanger, both sides record their roles and buddy ids,
        // and the partner takes this position with scale 1.
        SetDestObjScale(1.0f, 0);
        PlayerEntity.AddEntityAttacher("Hug", bindTarget.PlayerEntity, "HH_Bind", "CC_Bind");
        BindMode = UEPlayerDef.BIND_MODE.BIND_HUG;
        BindBuddyID = idbuddy;
        bindTarget.BindMode = UEPlayerDef.BIND_MODE.BIND_HUGGED;
        bindTarget.BindBuddyID = CID;
        bindTarget.SetPos(GetPos());
        bindTarget.SetDestObjScale(1.0f, 0);

        PlayStandAction();
        return true;
    }

    public void SetServerEffectLv(int serverEffectLv) {
        // The new level takes effect through ShowWeaponEffect under the current shape, and the
        // flash dialog refreshes if open.
        ServerEffectLvl = serverEffectLv;
        ShowWeaponEffect(ChangedShapeConf);
        DlgFlash dlg = UEGlobal.GetUIMan().GetDialog<DlgFlash>();
        if (dlg != null) {
            dlg.UpdateScrollCellState();
            dlg.RefreshUI();
        }
    }

    public override bool IsHide() {
        return base.IsHide();        
    }
	
	public virtual void ClearTeam()
	{
		Team = null;
		UpdateHeadTeamFlag();
	}

    void RefreshBuffVisual() {
        // All stored visuals are removed and added again on the current visual entity, then the
        // control-buff head cell is refreshed.
        if (BuffVisualStates.Count > 0) {
            List<byte> tempStates = new List<byte>(BuffVisualStates);
            SetNewBuffVisualStates(new List<byte>());
            SetNewBuffVisualStates(tempStates);
        }
        UpdateShowControlBuff(mLstBuffInfo);
    }

    /*==================成员属性======================*/

    protected UISprite mTeamLeaderFlag;
    protected UISprite mTeamMemberFlag;

	public void UpdateHeadTeamFlag()
	{
		// No team removes both head icons. The leader shows only the leader icon and members only
		// the member icon, each created once and reused.
		if(HeadDlgMan !=null){
            UEHeadDlgName t = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Name) as UEHeadDlgName;
			if(t != null){
				if(Team==null){
					if(mTeamMemberFlag != null){
						t.DeleteHeadSp(mTeamMemberFlag);
					}
					if(mTeamLeaderFlag!=null){
						t.DeleteHeadSp(mTeamLeaderFlag);
					}
				}
				else if(Team.GetLeaderId() == CID)
				{
					if(mTeamMemberFlag != null){
						t.DeleteHeadSp(mTeamMemberFlag);
					}
					if(mTeamLeaderFlag==null){
						mTeamLeaderFlag = t.AddHeadSP("map_teammaster_ico",true,null);
					}
				}
				else{
					if(mTeamMemberFlag == null){
						mTeamMemberFlag = t.AddHeadSP("map_teamer_ico",true,null);
					}if(mTeamLeaderFlag!=null){
						t.DeleteHeadSp(mTeamLeaderFlag);
					}
				}
			}
		}
	}

    protected override void CreateTextMan(UnityEngine.Transform nametrans) {
        // A new name plate gets the team icons right away.
        base.CreateTextMan(nametrans);
        UpdateHeadTeamFlag();
    }

	public bool IsTransparent(){
        // True when any current buff visual uses the transparent shader type; ids without a config
        // are skipped.
        if (BuffVisualStates != null) {
            for (int i = 0, icount = BuffVisualStates.Count; i < icount; ++i) {
                UEBuffVisual buffVisual = UEBuffVisualConfig.GetBuffVisualById(BuffVisualStates[i]);
                if (buffVisual == null) {
                    continue;
                }
                if (buffVisual.shaderType == BuffVisualShaderType.TRANSPARENT) {
                    return true;
                }
            }
        }
        return false;
	}

    public bool IsMeetProfMask(uint prof_mask) {
        // Tests the profession's bit. Example: Profession 2 gives bit value 4, and a mask of 6
        // contains it, so the result is true.
        if (((uint)(1 << Profession) & prof_mask) == 0) {
            return false;
        }
        return true;
    }

	protected void TickHeadTeamFlag()
	{
		// Team icons are applied once per head dialog. Losing the dialog re-arms the update for
		// the next one.
		if (HeadDlgMan == null)
        {
			mIsUpdateHeadTeam = false;
            return;
        }
		else if (!mIsUpdateHeadTeam)
		{
			mIsUpdateHeadTeam = true;
            UpdateHeadTeamFlag();
		}
	}

    private bool mIsUpdateHeadTeam = false;

    public void PopDuelSpeakInfo(DUEL_SPEAK_TYPE type,string targetname = "")
    {
        string str;
        string text = string.Empty;

        switch ( type )
        {
            case DUEL_SPEAK_TYPE.DUEL_REQUEST:
                {
                    str = string.Format("DUEL_REQUEST_SPEAK_PROF_{0}", Profession);
                    text = string.Format( UEGlobal.GetString(str), targetname );
                    break ;
                }

            case DUEL_SPEAK_TYPE.DUEL_ACCEPT:
                {
                    str = string.Format("DUEL_ACCEPT_SPEAK_PROF_{0}", Profession);
                    text = string.Format( UEGlobal.GetString(str), targetname );
                    break ;
                }
			
			case DUEL_SPEAK_TYPE.DUEL_WIN:
                {
                    str = string.Format("DUEL_WIN_SPEAK_PROF_{0}", Profession);
                    text = string.Format( UEGlobal.GetString(str), targetname );
                    break ;
                }

            case DUEL_SPEAK_TYPE.DUEL_LOSE:
                {
                    str = string.Format("DUEL_LOSE_SPEAK_PROF_{0}", Profession);
                    text = UEGlobal.GetString(str);
                    break ;
                }

            case DUEL_SPEAK_TYPE.DUEL_DRAW:
                {
                    str = string.Format("DUEL_DRAW_SPEAK_PROF_{0}", Profession);
                    text = UEGlobal.GetString(str);
                    break ;
                }
        }

        PopInfo(text);

    }

        protected virtual void OnPlayerLeagueCasteChanged() {

        }
	

    public int GetOfflineRobotMinute() {
        // The offline robot minutes are stored in the reputation array.
        return GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_OFFLINE_ROBOT);
    }

    public bool ShowDetailTarget() {
        // Shapes decide through is_detail_target; without a shape the detail view is allowed.
        if (ChangedShapeConf != null) {
            return ChangedShapeConf.is_detail_target == 1;
        }
        return true;
    }

    public void ShowHead(bool show) {
        // Hiding releases the head dialog. Showing rebuilds it at the body's NAME bone when a body
        // exists.
        if (!show) {
            UEHeadDlgManPool.GetInstance().ReleaseObjHeadRef(this);
            ReleaseHeadDlgMan();
        }
        else if (PlayerEntity != null) {
            Transform nameTrans = PlayerEntity.GetModelTransform("NAME");
            CreateTextMan(nameTrans);
        }
    }
}
