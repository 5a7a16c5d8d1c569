/*
 * Holds the client's three settings records and moves them between memory, local PlayerPrefs and
 * the server. Init fills game and debug defaults, loads the device-side system settings from
 * PlayerPrefs, expands the stored general level into per-feature limits through the XML
 * system-setting config, and applies the audio volumes. Game settings, world-event records and
 * help data are written into one versioned stream and sent to the server. Tick advances a counter
 * so this send repeats, but only once the config has been unmarshalled or marked non-default.
 * Per-dialog selected indexes live in a list mirrored into PlayerPrefs and tied to the stored host
 * player ID.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System;
using GNET.Common;
using UTY;
using UEPlatform;
using GNET;

public class UEConfig
{
	/// <summary>
	/// Builds the counter that Tick advances with its deltime and SaveGameConfigs polls with
	/// IsFull; the 180000 period is in the same units Tick receives, and the counter must exist
	/// before Tick or DefaultGameConfigs run.
	/// </summary>
	public UEConfig()
	{
        mCntSaveConf = new UECounter();
        mCntSaveConf.period = 180000;
        mCntSaveConf.Reset();
    }

    #region Const

    /// <summary>
    /// Written as the first int of every game config stream and passed to each unmarshaller, which
    /// stops reading at the first block newer than the stream's version; a new field must be
    /// appended at the end of both the marshal and unmarshal sequences, with this value raised to
    /// guard it.
    /// </summary>
    public const int GAME_CONFIG_VERSION = 17;

    // Game screen width/height measured in 'design pixels'
    public const float SCREEN_WIDTH_STANDARD = 1024.0f;
    public const float SCREEN_HEIGHT_STANDARD = 768.0f;

    // Max falling speed that player and npc would encouter
    public const float MAX_FALL_SPEED = 20.0f;

    public const float INVALID_POS_Y = 99999f;

    // Acceptable maximum dist disparancy between server & client
    public const float MAX_DISTERR_THRESH = 0.1f;

    // how many seconds back to town progress lasts
    public const float BACK_TOWN_PROGRESS_SEC = 5.0f;

    // distance within which a tab selection prefer a npc to a host player
    public const float TAB_SELECT_DIST = 50.0f;

    // distance within which a npc player can be interacted with
    public const float NPC_INTERACT_DIST = 5.0f;

    // distance beyond which a mark on target npc shall be removed
    public const float NPC_UNMARK_ENEMY_DIST = 20.0f;

    // distance within which a npc shall be dragged moving towards host player
    public const float NPC_MOVE_DRAG_DIST = 15.0f;

    // max visible range
    public const float NPC_MAX_VIS_RADIUS = 500.0f;

    // player is touchable within this radius by host player when standing still
    public const float PLAYER_TOUCH_RADIUS = 0.3f;

    // player's shadow physically only reaches this radius
    public const float SHOW_SHADOW_RADIUS = 20.0f;

    // hide host player avoiding over intruding main camera
    public const float CAM_HIDE_HOST_DIST = 1.0f;
    public const float CAM_HIDE_HOST_PITCH = -60.0f;

    // matter visible radius
    public const float MATTER_MAX_VIS_RADIUS = 500.0f;

    // max distance to show name when not in the attriview or targetview
    public const float MAX_SHOW_NAME_DIS = 50;

    // how many cnts before a npc fading away from sight radius is destoried
    public const uint NPC_DISSOVE_CNT = 2000;

    // how many cnts before a npc entering or out of vision radius fades in/out
    public const uint NPC_FADE_IN_OUT_CNT = 2000;

    // how many cnts before a player entering or out of vision radius fades in/out
    public const uint PLAYER_FADE_IN_OUT_CNT = 2000;

    // how many cnts before a host fighting prepartion fades in/out at begining and destruction
    public const uint HOST_PREPARE_FIGHTING_CNT = 10 * 1000;

    // how many cnts before a host fighting to out of fighting fading in/out
    public const uint HOST_OUTOFFIGHTING_CNT = 10 * 1000;

    // how many cnts to hurry up player out of fighting state
    public const uint PLAYER_OUTOFFIGHTING_CNT = 7 * 1000;

    // how many cnts before a player mount appear and hide when occurred
    public const uint PlAYER_MOUNT_FADE_IN_OUT_CNT = 1000;

    // how many cnts before gather hint into on and off
    public const uint GATHER_HINT_CNT = 10 * 1000;

    // how many cnts before team dungeon prog begins
    public const uint TEAM_DUNGEON_NOTIFY_CNT = 10 * 1000;

    // how many cnts within which the repeatClick of buttonA won't be detected
    public const uint BUTTONA_LONGPRESS_GAP = 355;

    // how many cnts within which the repeatClick of skill buttons won't be done
    public const uint SKILLBUTTONS_AVOIDE_REPEATCLICK = 350;

    // total number of rune types
    public const Int32 SKILLRUNES_COUNT = 19;

    // how many elapses to hide cliend side counter operations when giving up waiting for server response
    public const uint HIDE_COUNTER_PERIOD = 1000 * 8;

    // how many elapses to keep player's words chatting above its head max
    public const uint PATE_TEXT_COUNTER_PERIOD = 1000 * 2;

    public const int PLAYER_PK_LEVEL_REQ = 30;
    public const int PLAYER_HUG_MAX_DIST = 5;
    public const int PLAYER_HUG_MIN_LEVEL = 28;
    public const int PLAYER_MOUNT_MULTI_MIN_LEVEL = 28;
    public const int PLAYER_MOUNT_MULTI_MAX_DIST = 8;
    public const int PACK_INIT_NUM = 48;
    public const int NAME_HIDE_DIST_BOSS = 50;
    public const int NAME_HIDE_DIST_NPC = 12;
    public const int LOW_COLOR_LEVEL = 20;
    public const int LOGIN_INSTANCE_ID = 0;
    public const int CAPITAL_CITY_ID = 4;

    /// <summary>
    /// Declared static readonly rather than const because a Vector3 cannot be a compile-time
    /// constant.
    /// </summary>
    public static readonly Vector3 LOGIN_INIT_POS = new Vector3(0.0f, 3.0f, 0.0f);

    public const string EASY_TOUCH_RES = "EasyTouchRes&EasyTouch";

    public const string TARGET_MARK = "Effect&Program&Prefabs&ZhiXiangBiao";
    public const string TARGET_MARK_EFFECT = "Effect&Program&Prefabs&ZhiXiangBiao_enter";
    public const string ERROR_MODEL_PATH = "Model&Error&Error.mod";
    public const string SUBOBJ_MODEL_PATH = "Model&NPC&monster&TouMingGuai&ZiWuTi.mod";
    public const string QTE_CLICK_EFFECT = "Effect&UI&Prefabs&UI_ZS_QTE_AnNiu";
    public const string QTE_INIT_EFFECT = "Effect&UI&Prefabs&UI_DianJin_Lan_XunHuan";
    public const string LEVEL_UP_EFFECT = "Effect&CommonEffect&BUFF&Prefabs&PLAY_ShengJi";
    public const string MEET_WALL_EFFECT = "Effect&Program&Prefabs&PengQiang";
    public const string PLAYER_IN_WORLD_EFFECT = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_DaoDa01";
    public const string PLAYER_OUT_WORLD_EFFECT = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_LiKai00";
    public const string NAV_MARK = "";
    public const string SKILL_PREVIEW_TARGET = "Model&NPC&monster&XunLianJiaRen&XunLianJiaRen.mod";
    public const string REVIVE_EFFECT = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_LiKai00";

    /// <summary>
    /// PlayerPrefs keys for the device-local system settings; all of them except
    /// TARGET_SELECT_STRATEGY are stored as strings produced by ToString and parsed back on load.
    /// </summary>
    public const string MUSIC_OPEN_KEY = "SysSetMusicOpen";
    public const string MUSIC_VOLUME_KEY = "SysSetMusicVolume";
    public const string SOUND_OPEN_KEY = "SysSetSoundOpen";
    public const string SOUND_VOLUME_KEY = "SysSetSoundVolume";
    public const string GENERAL_SETTING_KEY = "SysSetGeneralLevel";
    public const string FAST_MODE_KEY = "SysSetFastMode";
    public const string TOUCH_3D_OPEN = "SysSet3Dtouch";
    public const string TARGET_SELECT_STRATEGY="TargetSelectStrategy";

    /// <summary>
    /// PlayerPrefs key holding the host player ID that owns the saved dialog indexes; the dialog
    /// index methods compare against it to decide whether the stored indexes apply.
    /// </summary>
    public const string HOST_PLAYER_ID_KEY = "HostPlayerID";
    public const string TASK_DATA = "Data";

    public const string ShaderForShadowReceiverMesh = "UE/Shadow_Receiver";

    // weapon promote effect related
    public const string weaponTexRoot = "Texture&TexForWeapon&";
    public const string weaponEffectRoot = "Effect&weapon_shengji&Prefabs&";
    public const string weaponShader = "UE/Weapon/Weapon";
    public const string weaponShaderCullOff = "UE/Weapon/Weapon_cull_off";
    public const int MOUNT_STAGE_MAX = 20;
    public const int MOUNT_STAR_MAX = 10;
    public const float MOUNT_AUTO_RIDE = 2.0f;

    public const string NPC_HEAD_TASK_ICON = "head3d_taskmonster_ico";
    public const string HOST_ROBOT_ICON = "map_autofight_ico";

    public const string DUNGEON_SPRITE_ROOT = "Interface&Atlas&Textures&Source_Dungeon&";

    public const int MAX_USERNAME_LENGTH = 24;
    #endregion

    // different types of screenshot
    public enum ScreenShotType
    {
        SST_FULL = 0,
        SST_MAINCAMERA,
        SST_WATERMARK
    }

	// common models can be created from a cache in some cases
	public enum UIModelID
	{
		MISC_NORMAL_DIALOG = 0,
		MISC_FULL_SCREEN,
		PLAYER_SWITCH_PROF,
		PLAYER_HELP_HINT,
		PLAYER_OBSERVE,
		PLAYER_SKILL_PREVIEW,
		PLAYER_SKILL_DEMO,
		NPC_SKILL_TARGET,
		PLAYER_EQUIP_DEMO,
		PLAYER_SKIN,
		NPC_SERVANT_INFO,
		NPC_SERVANT_SHAPE,
		NPC_SERVANT_LOTTERY,
		WEPON_FLASH,
		MOUNT,
		WING,
		COUNT
	}

    /// <summary>
    /// Saved to the server as an Int32 in MarshalGameSetting and cast back on load, so reordering
    /// members changes the meaning of stored values.
    /// </summary>
    public enum CameraCtrlTypeForFight
    {
        None = 0,
        ShowInScreen,
        Lock,
    }

    /// <summary>
    /// Persisted in PlayerPrefs as its int value, so member order is part of the stored format.
    /// </summary>
    public enum TargetSelectStrategy
    {
        NORMAL = 0,
        NEAREST,
        COUNTER_ATTACK
    }

    /// <summary>
    /// Each member's name from ToString is its PlayerPrefs key and its value is its index in
    /// DlgSelectIndexValue; COUNT sizes the loops, so renaming a member orphans its saved value.
    /// </summary>
    public enum DlgSelectIndexEnum
    {
        CURINDEX_DLGTASKMAIN = 0,
        CURINDEX_DLGDUNGEON,
        CURINDEX_DLGADVENTUREMAIN,
        CURINDEX_DLGADVENTURELEVEL,
        CURINDEX_DLGINVENTORY,
        COUNT
    }

	/// <summary>
	/// Fallback used when the XML system-setting config or the requested level's detail is missing.
	/// It forces GeneralLevel to 0 and a 15-unit radius, but leaves NameShowRadius, NpcNameMaxNum,
	/// the load and sound flags and the arrays untouched; on a fresh instance these still hold
	/// zero, false or null.
	/// </summary>
	void DefaultGeneralSetting(ref SystemSetting ss)
	{
		ss.GeneralLevel = 0;

		ss.PlayerMaxShowNum = 5;
		ss.NPCMaxShowNum = 10;

		ss.EffectLevel = 0;

		ss.GrassViewRadius = 15.0f;
		ss.MonsterViewRadius = 15.0f;
		ss.SevNPCViewRadius = 15.0f;
		ss.MatterViewRadius = 15.0f;

		ss.ShadowLevel = 0;
		ss.HomeLandObjViewRadius = 15.0f;
	}

	/// <summary>
	/// Used when SetGeneralSettingLvl gets a negative level: it maxes the counts and radii at 50
	/// and raises the effect and shadow levels. Like the default, it leaves the detail-only fields
	/// unchanged.
	/// </summary>
	void TestGeneralSetting(ref SystemSetting ss)
	{
		ss.GeneralLevel = 2;

		ss.PlayerMaxShowNum = 50;
		ss.NPCMaxShowNum = 50;

		ss.EffectLevel = 1;

		ss.GrassViewRadius = 50f;
		ss.MonsterViewRadius = 50f;
		ss.SevNPCViewRadius = 50f;
		ss.MatterViewRadius = 50f;

		ss.ShadowLevel = 2;
		ss.HomeLandObjViewRadius = 50f;
	}

    /// <summary>
    /// Re-derives the level-based limits from SysSet.GeneralLevel, pushes volumes to the sound
    /// manager, and by default writes the device settings back to PlayerPrefs; Init passes false
    /// because the values were just loaded.
    /// </summary>
    public void ApplySystemSetting(bool save=true)
    {
        SetGeneralSettingLvl(SysSet.GeneralLevel);
        ApplyMusicSoundSetting();
        if (save)
        {
            SaveSystemSetting();
        }
    }

    /// <summary>
    /// A closed channel is silenced by sending volume 0 rather than by changing the stored volume,
    /// so reopening it restores the user's last level.
    /// </summary>
    private void ApplyMusicSoundSetting()
    {
        BelraVex.BelraVexRoot.SoundMan.SetMusicVolume(SysSet.MusicOpen ? SysSet.MusicVolume : 0);
        BelraVex.BelraVexRoot.SoundMan.SetSoundVolume(SysSet.SoundOpen ? SysSet.SoundVolume : 0);
    }

    /// <summary>
    /// Order matters: defaults must fill GameSet before any server data arrives; LoadSystemSetting
    /// must run before ApplySystemSetting, which reads SysSet.GeneralLevel and the audio fields.
    /// Always returns true.
    /// </summary>
    public bool Init()
	{
		DefaultGameSetting(ref GameSet);
		DefaultDebugSetting(ref DebugSet);
		LoadSystemSetting();

        LoadDlgIndexSetting();

		ApplySystemSetting(false);

		return true;
	}

	/// <summary>
	/// Expands a general level into SysSet's detail fields. A negative level selects the test
	/// preset; a missing config or detail falls back to the default preset. Each of these early
	/// returns skips the cache release and the 2D-camera check below.
	/// </summary>
	public void SetGeneralSettingLvl(int lvl)
	{
		if (lvl<0)
		{
			TestGeneralSetting(ref SysSet);
			return;
		}

		// The config comes from the XML config manager's system-setting entry; a null result means
		// it is not loaded or not registered.
		UESystemSettingConfig cfg = UEXmlConfigMan.GetInstance().GetConfig<UESystemSettingConfig>(UEXmlConfigMan.ConfigType.SystemSetting);
		if(cfg == null)
		{
			DefaultGeneralSetting(ref SysSet);
			return;
		}
		// In fast mode the detail is always looked up at level 3 while GeneralLevel still records
		// the requested level. For example, lvl 1 with FastMode true stores GeneralLevel 1 but
		// copies level 3's limits.
		int LowestSetttingLevel = 3;
		DetailSetting detailSetting = cfg.GetDetailSetting(SysSet.FastMode ? LowestSetttingLevel : lvl);
		if (detailSetting == null)
		{
			DefaultGeneralSetting(ref SysSet);
			return;
		}

		// MonsterViewRadius and SevNPCViewRadius are not part of the detail record and keep
		// whatever value they held before.
		SysSet.GeneralLevel = lvl;
		SysSet.EffectLevel = detailSetting.EffectLevel;
		SysSet.ShadowLevel = detailSetting.ShadowLevel;
		SysSet.PlayerMaxShowNum = detailSetting.PlayerMaxShowNum;
		SysSet.NPCMaxShowNum = detailSetting.NPCMaxShowNum;
		SysSet.MatterViewRadius = detailSetting.MatterViewRadius;
		SysSet.GrassViewRadius = detailSetting.GrassViewRadius;
		SysSet.NameShowRadius = detailSetting.NameShowRadius;
		SysSet.NpcNameMaxNum = detailSetting.NpcNameMaxNum;
		SysSet.ChatMsgMaxNums = detailSetting.ChatMsgMaxNums;
		SysSet.IsLoadUITexture = detailSetting.IsLoadUITexture;
		SysSet.IsCacheDemoPlayer = detailSetting.IsCacheDemoPlayer;
		SysSet.IsLoadUIModels = detailSetting.IsLoadUIModels;
		SysSet.IsLoadEffects = detailSetting.IsLoadEffects;
		SysSet.IsMusicOn = detailSetting.IsMusicOn;
		SysSet.IsSoundOn = detailSetting.IsSoundOn;
		SysSet.HomeLandObjViewRadius = detailSetting.HomeLandObjViewRadius;
        // Runs only after a successful detail copy: it drops the demo player cache when the new
        // level forbids caching, then asks the root to clean up memory.
        OnGeneralSettingLvlSet();
		//force 2D camera mode when low setting level
		if(!GameSet.isGameCam2DMode && lvl == 0)
		{
			// Level 0 pushes the camera into 2D mode unless GameSet already says 2D; nothing here
			// switches it back at higher levels.
			Set2DCamera(true);
		}
	}

    /// <summary>
    /// The demo player manager may be absent, which is why it is checked before Release.
    /// </summary>
    void OnGeneralSettingLvlSet()
    {
        if (!SysSet.IsCacheDemoPlayer && (UEGlobal.GetDemoPlayerMan() != null))
        {
            UEGlobal.GetDemoPlayerMan().Release();
        }

        BelraVex.BelraVexRoot.Root.CleaningUpMemory();
    }

    /// <summary>
    /// Once the detail level has disabled sound or music, the user's open switches are turned off
    /// to match. Volumes are reapplied and the device settings saved, and an open settings dialog
    /// is refreshed so its toggles show the forced state. When both are allowed, nothing is
    /// touched.
    /// </summary>
    public void ApplyLevelSoundSetting()
    {
        if (!SysSet.IsSoundOn || !SysSet.IsMusicOn)
        {
            // Low level device won't use music and sound
            if (!SysSet.IsSoundOn)
            {
                // The write goes through UEGlobal.GetConfig().SysSet, while ApplyMusicSoundSetting
                // reads this instance's SysSet.
                UEGlobal.GetConfig().SysSet.SoundOpen = false;
            }
            if (!SysSet.IsMusicOn)
            {
                UEGlobal.GetConfig().SysSet.MusicOpen = false;
            }
            ApplyMusicSoundSetting();
            SaveSystemSetting();

            // refresh music and sound switch
            DlgGameSetting dlg = UEGlobal.GetUIMan().GetDialog<DlgGameSetting>();
            // The settings dialog may not be created yet, in which case only the stored values
            // change.
            if (dlg != null)
            {
                dlg.UpdateSoundSetting();
            }
        }
    }


    /// <summary>
    /// Server saves advance only during the session game state and only after real config data has
    /// been loaded or SetDefaultState(false) was called, so defaults are never uploaded over the
    /// server copy.
    /// </summary>
    public void Tick(uint deltime)
	{
        if (UEGlobal.IsSessionGameState() && !mIsDefaultState)
        {
            // SaveGameConfigs is called every tick but sends nothing until the counter reports
            // full.
            mCntSaveConf.IncCounter(deltime);
            SaveGameConfigs();
        }
	}

	// initialization as unmarshal fails
	public void DefaultGameSetting(ref GameSetting gs)
	{
		// init variables related/unrelated with gaming process
		gs.PVPMask = UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE;
		// Called by Init and DefaultGameConfigs, and meant for use when unmarshalling fails. It
		// gives every GameSetting field a starting value, including those a short or old stream
		// never reaches.
		gs.isGameCam2DMode = false;
		gs.traceTask = 0;
		gs.traceBranchTask = 0;
		gs.autoReborn = true;
		gs.autoFatigueClear = false;
		gs.autoMatchOk = true;
		gs.useAOESkill = true;
		gs.useBreakSkill = true;
		gs.useDefenseSkill = true;
		gs.useBurstSkill = true;
		gs.teamInvited = false;
		gs.autoPlayTeamVoice = true;
		gs.friendInvited = false;
		gs.modifyCamWhenCastSkill = true;
		gs.joyStickFollow = true;
		gs.autoPlayLeagueVoice = true;
		gs.autoPlayWorldVoice = false;
		gs.isReceivePush = true;
		gs.KakaoRewardFinished = false;
		gs.autoAgreeLeaderInvite = true;
		gs.useServantSkill = true;
		gs.autoQuickGotoWithItem = true;
		gs.hasClickOpenServerBtn = false;
		gs.isPopWelfarePackage = true;
		gs.lastSetPopWelfarePackageTime = 0;
		gs.CanShowPageNotice = true;//先临时用这个字段替代 onepage notice 
		gs.LastShowPageNoticeTime = 0;
		gs.modifyJoystickCam = true;
		gs.modify2dViewCam = true;
		gs.FightCamType = CameraCtrlTypeForFight.ShowInScreen;
        gs.LastSendProfileTime = 0;

        // Marks the config as default so Tick and SaveGameConfigs will not upload it;
        // UnMarshalGameConfig or SetDefaultState(false) clears the mark.
        mIsDefaultState = true;
	}

	/// <summary>
	/// Only hostSpeed is reset; the display toggles keep their current values.
	/// </summary>
	public void DefaultDebugSetting(ref DebugSetting ds)
	{
		ds.hostSpeed = 0;	// 0 = use the default server speed
	}

	// initialization as unmarshal fails
	public void DefaultGameConfigs()
	{
        // The save counter is restarted so a reset config does not inherit time accumulated before
        // it.
        if (mCntSaveConf != null)
        {
            mCntSaveConf.Reset();
        }

		// World-event records and help data are reset alongside GameSet because they travel in the
		// same server stream.
		UEWorldEvent.EventRecord.ResetWorldOnceEventRecords();
		if (UEGlobal.GetHelpMan() != null)
		{
			UEGlobal.GetHelpMan().ResetData();
		}

		DefaultGameSetting(ref GameSet);
	}

	// marshal/unmarshal to/from local storage/server
	public OctetsStreamLE MarshalGameConfig()
	{
		// Stream layout: version int, world-event records, help data (only when a help manager
		// exists), then the GameSetting fields. The reader consumes these positionally in the same
		// order.
		OctetsStreamLE os = new OctetsStreamLE();
		os.marshal(GAME_CONFIG_VERSION);
		os = UEWorldEvent.EventRecord.Marshal(os);
		// Readers must include the help block exactly when the writer did, or every following
		// field is read from the wrong offset.
		if (UEGlobal.GetHelpMan() != null)
		{
			os = UEGlobal.GetHelpMan().Marshal(os);
		}
		MarshalGameSetting(os);
		return os;
	}
	/// <summary>
	/// Reverses MarshalGameConfig, handing the stream version to each section so older streams stop
	/// early.
	/// </summary>
	public void UnMarshalGameConfig(OctetsStreamLE os)
	{
		if (os == null) return;

		// Must be read before any section, since every later reader depends on it.
		int confversion = os.unmarshal_int();
		UEWorldEvent.EventRecord.UnMarshal(os, confversion);
		if (UEGlobal.GetHelpMan() != null)
		{
			UEGlobal.GetHelpMan().UnMarshal(os, confversion);
		}
		UnMarshalGameSetting(os, confversion);
        // The default mark is cleared even when UnMarshalGameSetting returned false for an old
        // version. A null stream returns earlier and leaves the mark as it was.
        mIsDefaultState = false;
	}

    // save/restore game state as needed
    public void SaveGameConfigs(bool force = false)
    {
        // force skips only the timer; the session-state, default-mark and connection checks still
        // apply.
        if (force || mCntSaveConf.IsFull())
        {
            // Uploading is refused while still in the default state so defaults never overwrite
            // the server's saved settings.
            if (UEGlobal.IsSessionGameState() && !mIsDefaultState)
            {
                UESession session = UEGlobal.GetSession();
                if (null != session && session.Connected)
                {
                    OctetsStreamLE os = MarshalGameConfig();
                    if (null != os)
                    {
                        // Hands the marshalled stream to the client-to-server sender; this class
                        // does not see whether the server accepted it.
                        UEC2SDlv.SetGameConfig(os);
                    }

                    // The counter restarts only after an attempt on a connected session, so while
                    // disconnected it stays full and the send is retried on the next tick.
                    mCntSaveConf.Reset();
                }
            }
        }
    }

	/// <summary>
	/// Field order here defines the wire format and must match UnMarshalGameSetting step for step;
	/// types must match too.
	/// </summary>
	public OctetsStreamLE MarshalGameSetting(OctetsStreamLE os)
	{
		// PVPMask is written as a signed byte and read back with unmarshal_sbyte.
		os.marshal(GameSet.PVPMask);
		os.marshal(GameSet.traceTask);
		os.marshal(GameSet.isGameCam2DMode);
		os.marshal(GameSet.traceBranchTask);
		os.marshal(GameSet.autoReborn);
		os.marshal(GameSet.useAOESkill);
		os.marshal(GameSet.useBreakSkill);
		os.marshal(GameSet.useDefenseSkill);
		os.marshal(GameSet.useBurstSkill);
		os.marshal(GameSet.teamInvited);
		os.marshal(GameSet.autoPlayTeamVoice);
		os.marshal(GameSet.friendInvited);
		os.marshal(GameSet.modifyCamWhenCastSkill);
		os.marshal(GameSet.joyStickFollow);
		os.marshal(GameSet.autoPlayLeagueVoice);
		os.marshal(GameSet.autoPlayWorldVoice);
		os.marshal(GameSet.autoFatigueClear);
		os.marshal(GameSet.isReceivePush);
		os.marshal(GameSet.autoMatchOk);
		os.marshal(GameSet.KakaoRewardFinished);
		os.marshal(GameSet.autoAgreeLeaderInvite);
		os.marshal(GameSet.useServantSkill);
		os.marshal(GameSet.autoQuickGotoWithItem);
		os.marshal(GameSet.hasClickOpenServerBtn);
		os.marshal(GameSet.isPopWelfarePackage);
		os.marshal(GameSet.lastSetPopWelfarePackageTime);
		
		// NOTE! don't use var name with "IsNewbie" because it has a local meaning 
		os.marshal(GameSet.CanShowPageNotice);
		os.marshal(GameSet.LastShowPageNoticeTime);
		os.marshal(GameSet.modifyJoystickCam);
		os.marshal(GameSet.modify2dViewCam);
		// The enum is cast to Int32 so it matches the reader's unmarshal_int.
		os.marshal((Int32)GameSet.FightCamType);
        os.marshal(GameSet.LastSendProfileTime);
		return os;
	}

	/// <summary>
	/// Reads fields in version-gated blocks and returns false at the first block the stream
	/// predates. Fields in skipped blocks keep their current GameSet values. Some fields are also
	/// applied at once to the task manager, camera, joystick and push service when those exist.
	/// Returns true only for version 17 or later.
	/// </summary>
	public bool UnMarshalGameSetting(OctetsStreamLE os, int confver)
	{
		// A version below 2 carries no game settings at all, so GameSet is left unchanged.
		if (confver < 2) return false;

		GameSet.PVPMask = os.unmarshal_sbyte();

		if (confver < 3) return false;

		GameSet.traceTask = os.unmarshal_uint();
		// The task manager is fetched once and reused for the branch task at version 5; when it is
		// null, the traced IDs are stored but not applied.
		UEHostTask hosttaskman = UEGlobal.GetHostTaskMan();
		if (hosttaskman != null) hosttaskman.SetTraceBountyTask(GameSet.traceTask);

		if (confver < 4) return false;

		GameSet.isGameCam2DMode = os.unmarshal_boolean();
		// The camera mode is applied immediately when a camera controller exists; otherwise it is
		// only stored.
		UEGameCamCtrl camman = (UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetGameCamCtrl() : null);
		if (camman != null) camman.Set2DMode(GameSet.isGameCam2DMode);

		if (confver < 5) return false;

		GameSet.traceBranchTask = os.unmarshal_uint();
		if (hosttaskman != null) hosttaskman.SetTraceBranchTask(GameSet.traceBranchTask);

		if (confver < 6) return false;

		GameSet.autoReborn = os.unmarshal_boolean();
		GameSet.useAOESkill = os.unmarshal_boolean();
		GameSet.useBreakSkill = os.unmarshal_boolean();
		GameSet.useDefenseSkill = os.unmarshal_boolean();
		GameSet.useBurstSkill = os.unmarshal_boolean();
		GameSet.teamInvited = os.unmarshal_boolean();
		GameSet.autoPlayTeamVoice = os.unmarshal_boolean();
		GameSet.friendInvited = os.unmarshal_boolean();

		if (confver < 7) return false;

		GameSet.modifyCamWhenCastSkill = os.unmarshal_boolean();
		GameSet.joyStickFollow = os.unmarshal_boolean();

		// UEGlobal.GetUIMan() is used without a null check here, unlike the dialog lookup in
		// Set2DCamera.
		DlgJoystick dlgJoystick = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
		if (dlgJoystick != null)
		{
			dlgJoystick.SetDynamicJoystic(GameSet.joyStickFollow);
		}

		GameSet.autoPlayLeagueVoice = os.unmarshal_boolean();
		GameSet.autoPlayWorldVoice = os.unmarshal_boolean();

		if (confver < 8) return false;

		GameSet.autoFatigueClear = os.unmarshal_boolean();

		// Streams older than version 9 carry no push flag, so push is applied as off.
		// GameSet.isReceivePush keeps its default of true, so the stored flag and the applied
		// state differ.
		if (confver < 9)
		{
			ApplyPushSetting(false);
			return false;
		}
		GameSet.isReceivePush = os.unmarshal_boolean();
		ApplyPushSetting(GameSet.isReceivePush);

		if (confver < 10) return false;

		GameSet.autoMatchOk = os.unmarshal_boolean();

		if (confver < 11) return false;

		GameSet.KakaoRewardFinished = os.unmarshal_boolean();

		if (confver < 12) return false;

		GameSet.autoAgreeLeaderInvite = os.unmarshal_boolean();
		GameSet.useServantSkill = os.unmarshal_boolean();
		GameSet.autoQuickGotoWithItem = os.unmarshal_boolean();

		if (confver < 13) return false;

		GameSet.hasClickOpenServerBtn = os.unmarshal_boolean();

		if (confver < 14) return false;

		GameSet.isPopWelfarePackage = os.unmarshal_boolean();
		GameSet.lastSetPopWelfarePackageTime = os.unmarshal_int();
		
		if (confver < 15) return false;

		// NOTE! don't use var name with "IsNewbie" because it has a local meaning 
		GameSet.CanShowPageNotice =  os.unmarshal_boolean();
		GameSet.LastShowPageNoticeTime =  os.unmarshal_int();

		if (confver < 16) return false;

		GameSet.modifyJoystickCam = os.unmarshal_boolean();
		GameSet.modify2dViewCam = os.unmarshal_boolean();
		// The cast accepts any int, including values outside CameraCtrlTypeForFight's members.
		GameSet.FightCamType = (CameraCtrlTypeForFight)os.unmarshal_int();

        if (confver < 17) return false;
        GameSet.LastSendProfileTime = os.unmarshal_int();

		// Reached only when every block through version 17 was read.
		return true;
	}

	// pause or resume jpush
	public void ApplyPushSetting(bool doReceivePush)
	{
		// Changes push delivery only when local notifications are enabled for the district and a
		// channel SDK is in use; otherwise it does nothing. The platform call takes a stop flag,
		// hence the negation.
		if ( UEDistrictConf.IsEnableLocalNotify() && UEGlobal.IsUseChannelSDK() )
		{
			UEPlatformUtil.Get().StopOrResumeJPush( !doReceivePush );
		}
	}

	// save & load system settings to & from local storage
    public void SaveSystemSetting()
    {
        // Only the user-chosen fields are persisted; the level-derived fields are recomputed from
        // GeneralLevel at load.
        PlayerPrefs.SetString(MUSIC_OPEN_KEY, SysSet.MusicOpen.ToString());
        PlayerPrefs.SetString(MUSIC_VOLUME_KEY, SysSet.MusicVolume.ToString());
        PlayerPrefs.SetString(SOUND_OPEN_KEY, SysSet.SoundOpen.ToString());
        PlayerPrefs.SetString(SOUND_VOLUME_KEY, SysSet.SoundVolume.ToString());
        PlayerPrefs.SetString(GENERAL_SETTING_KEY, SysSet.GeneralLevel.ToString());
        PlayerPrefs.SetString(FAST_MODE_KEY, SysSet.FastMode.ToString());
        PlayerPrefs.SetString(TOUCH_3D_OPEN, SysSet.Set3DTouch.ToString());
        // Stored as an int, unlike the other keys, and read back with GetInt.
        PlayerPrefs.SetInt(TARGET_SELECT_STRATEGY, (int)SysSet.targetStrategy);
    }

    /// <summary>
    /// Missing keys fall back to on for music and sound, 0.7 for both volumes, a platform-computed
    /// general level, and off for fast mode and 3D touch. Values are parsed with Boolean.Parse and
    /// float.Parse, so stored text must be in the form ToString wrote.
    /// </summary>
    public void LoadSystemSetting()
    {
        String s = PlayerPrefs.GetString(MUSIC_OPEN_KEY, true.ToString());
        SysSet.MusicOpen = Boolean.Parse(s);
        // The default volume is given as text because every value under this key is stored as a
        // string.
        s = PlayerPrefs.GetString(MUSIC_VOLUME_KEY, "0.7");
        SysSet.MusicVolume = float.Parse(s);
        s = PlayerPrefs.GetString(SOUND_OPEN_KEY, true.ToString());
        SysSet.SoundOpen = Boolean.Parse(s);
        s = PlayerPrefs.GetString(SOUND_VOLUME_KEY, "0.7");
        SysSet.SoundVolume = float.Parse(s);
        // Don't need care Mobile Platform, UE would force SysSet.IsMusicOn = false with low machine
        s = PlayerPrefs.GetString(UEConfig.GENERAL_SETTING_KEY, UEPlatform.Platform.CalcGeneralSettingLevel().ToString());
        // The fallback level comes from UEPlatform.Platform.CalcGeneralSettingLevel, so a first
        // launch picks a device-dependent level.
        SysSet.GeneralLevel = int.Parse(s);
		// FastMode is loaded only after this call, so the detail lookup here sees whatever
		// FastMode held before loading. Init later reruns SetGeneralSettingLvl through
		// ApplySystemSetting with the loaded value.
		SetGeneralSettingLvl(SysSet.GeneralLevel);
        s = PlayerPrefs.GetString(UEConfig.FAST_MODE_KEY, false.ToString());
        SysSet.FastMode = Boolean.Parse(s);

        s = PlayerPrefs.GetString(UEConfig.TOUCH_3D_OPEN, false.ToString());
        SysSet.Set3DTouch = Boolean.Parse(s);

        // A missing key yields 0, which is TargetSelectStrategy.NORMAL.
        SysSet.targetStrategy = (TargetSelectStrategy)PlayerPrefs.GetInt(UEConfig.TARGET_SELECT_STRATEGY, 0);
    }

    /// <summary>
    /// When the stored host player ID differs from the current one, the previous player's indexes
    /// are discarded. The new ID is stored and every dialog key is rewritten, with selectIndex for
    /// the given dialog and 0 for the rest. Otherwise only the one entry is updated.
    /// </summary>
    public void SaveDlgIndexSetting(DlgSelectIndexEnum dlgEnum, int selectIndex)
    {
        string sHostPlayerID = UEGlobal.GetHostPlayerID().ToString();
        string sCurHostPlayerID = PlayerPrefs.GetString(UEConfig.HOST_PLAYER_ID_KEY, string.Empty);

        // On a player switch the list is rebuilt from scratch, so it ends with exactly COUNT
        // entries.
        if(!string.IsNullOrEmpty(sHostPlayerID) && !sHostPlayerID.Equals(sCurHostPlayerID))
        {
            DlgSelectIndexValue.Clear();

            PlayerPrefs.SetString(UEConfig.HOST_PLAYER_ID_KEY, sHostPlayerID);

            string keyName = string.Empty;
            int count = (int)DlgSelectIndexEnum.COUNT;
            int index = (int)dlgEnum;
            // Example: a switch with dlgEnum CURINDEX_DLGDUNGEON and selectIndex 3 writes key
            // CURINDEX_DLGDUNGEON as 3 and the other four keys as 0, giving the list 0,3,0,0,0.
            for (int i = 0; i < count; ++i)
            {
                keyName = ((DlgSelectIndexEnum)i).ToString();
                if (i == index)
                {
                    PlayerPrefs.SetInt(keyName, selectIndex);
                    DlgSelectIndexValue.Add(selectIndex);
                }
                else
                {
                    PlayerPrefs.SetInt(keyName, 0);
                    DlgSelectIndexValue.Add(0);
                }
            }
        }
        else
        {
            int index = (int)dlgEnum;
            string keyName = dlgEnum.ToString();
            // The list is padded with zeros up to the index. Example: with 2 entries and
            // CURINDEX_DLGINVENTORY (4), zeros are added at 2, 3 and 4, giving 5 entries.
            if (index >= DlgSelectIndexValue.Count)
            {
                for (int i = DlgSelectIndexValue.Count; i <= index; ++i)
                {
                    DlgSelectIndexValue.Add(0);
                }
            }
            // PlayerPrefs is written only when the value actually changes, avoiding redundant
            // writes for repeated selections.
            if (DlgSelectIndexValue[index] != selectIndex)
            {
                DlgSelectIndexValue[index] = selectIndex;
                PlayerPrefs.SetInt(keyName, selectIndex);
            }
        }
    }

    /// <summary>
    /// Returns the cached index only for the player whose ID is stored in PlayerPrefs; any other
    /// player, or an index outside the list, gets 0.
    /// </summary>
    public int GetDlgIndexSetting(DlgSelectIndexEnum dlgEnum)
    {
        string sHostPlayerID = UEGlobal.GetHostPlayerID().ToString();
        string sCurHostPlayerID = PlayerPrefs.GetString(UEConfig.HOST_PLAYER_ID_KEY, string.Empty);

        // The check reads the stored ID from PlayerPrefs each time, so a new player gets 0s until
        // SaveDlgIndexSetting stores their ID.
        if(!string.IsNullOrEmpty(sHostPlayerID) && sHostPlayerID.Equals(sCurHostPlayerID))
        {
            int index = (int)dlgEnum;
            if(index >= 0 && index < DlgSelectIndexValue.Count)
            {
                return DlgSelectIndexValue[index];
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Fills the cache from PlayerPrefs regardless of which player the values belong to; ownership
    /// is checked later, on read, against HOST_PLAYER_ID_KEY.
    /// </summary>
    public void LoadDlgIndexSetting()
    {
        DlgSelectIndexValue.Clear();

        int count = (int)DlgSelectIndexEnum.COUNT;
        string keyName;
        for (int i = 0; i < count; ++i)
        {
            keyName = ((DlgSelectIndexEnum)(i)).ToString();
            // A missing key loads as 0, so the list always holds COUNT entries after this call.
            DlgSelectIndexValue.Add(PlayerPrefs.GetInt(keyName,0));
        }
    }

    // 初始化的时候不判断3dtouch中介支持, 推迟到渠道中介初始化以后
    public void Load3Dtouch(bool default3DTouch)
    {
        // Rereads the same key LoadSystemSetting used, but with a caller-supplied default; an
        // existing stored value still wins.
        string s = PlayerPrefs.GetString(UEConfig.TOUCH_3D_OPEN, default3DTouch.ToString());
        SysSet.Set3DTouch = Boolean.Parse(s);
    }
	/// <summary>
	/// Does nothing when no game camera controller exists. The push-setting dialog is tweened only
	/// if GameSet.isGameCam2DMode differs after the Set2DMode call from before it; nothing here
	/// assigns that field, and is2dcam itself is never compared.
	/// </summary>
	public void Set2DCamera(bool is2dcam)
	{
		UEGameCamCtrl camman = (UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetGameCamCtrl() : null);
		if (camman != null)
		{
			bool oldval = GameSet.isGameCam2DMode;
			camman.Set2DMode(is2dcam);
			// The dialog must be both present and shown before its tween runs.
			if (GameSet.isGameCam2DMode != oldval)
			{
				DlgPushSetting dlg = (UEGlobal.GetUIMan() != null ? UEGlobal.GetUIMan().GetDialog<DlgPushSetting>() : null);
				if (dlg != null && dlg.IsShow())
				{
					dlg.TweenOn3DViewChange(GameSet.isGameCam2DMode);
				}
			}
		}
	}

    /// <summary>
	/// 设置该配置是初始状态 还是经过需要存盘的流程 true:初始状态 false:经过保存流程.
     /// 用于存盘和需要存盘的状态的临界点.
     /// 如: 进入主城时 配置经过初始化 可以存盘 但在退出账号的时候, 需确认下次进入主城的时候需要重新设置配置.
    /// </summary>
    /// <param name="isDefault"></param>
    public void SetDefaultState(bool isDefault)
    {
        // Only this flag changes; no data is reset or saved here.
        mIsDefaultState = isDefault;
    }

	/// <summary>
	/// The first eight fields are the user's device-local choices persisted by SaveSystemSetting.
	/// The rest are derived from GeneralLevel by SetGeneralSettingLvl and never saved.
	/// </summary>
	public struct SystemSetting
	{
		public bool MusicOpen;
		public float MusicVolume;
		public bool SoundOpen;
		public float SoundVolume;
		public int GeneralLevel;
		
		public bool FastMode;
		public bool Set3DTouch;
		public TargetSelectStrategy targetStrategy;
        
        // values derived from general level
		public int EffectLevel;
		public int ShadowLevel;
		public int PlayerMaxShowNum;
		public int NPCMaxShowNum;
		public float MonsterViewRadius;
		public float SevNPCViewRadius;
		public float MatterViewRadius;
		public float GrassViewRadius;
		public float NameShowRadius;
		public int NpcNameMaxNum;
		/// <summary>
		/// The arrays are copied by reference from the detail record and stay null until a
		/// successful detail lookup.
		/// </summary>
		public int[] ChatMsgMaxNums;
		public bool IsLoadUITexture;
		public bool[] IsLoadUIModels;
		public bool IsCacheDemoPlayer;
		public bool[] IsLoadEffects;
		public bool IsMusicOn;
		public bool IsSoundOn;
		public float HomeLandObjViewRadius;
	}

	/// <summary>
	/// Every field is marshalled for the server, and its position in MarshalGameSetting and
	/// UnMarshalGameSetting fixes its slot in the stream.
	/// </summary>
	public struct GameSetting
	{
        /// <summary>
        /// Initialised to the justice attack mode and carried on the wire as a signed byte.
        /// </summary>
        public sbyte PVPMask;
        public bool isGameCam2DMode;
        public UInt32 traceTask;
        public UInt32 traceBranchTask;
        public bool autoReborn;
		public bool autoFatigueClear;
        public bool autoMatchOk;
        public bool useAOESkill;
        public bool useBreakSkill;
        public bool useDefenseSkill;
        public bool useBurstSkill;
        public bool teamInvited;
        public bool autoPlayTeamVoice;
        public bool friendInvited;
        public bool modifyCamWhenCastSkill;
        public bool joyStickFollow;
        public bool autoPlayLeagueVoice;
        public bool autoPlayWorldVoice;
        public bool isReceivePush;
		public bool KakaoRewardFinished;
		public bool autoAgreeLeaderInvite;
		public bool useServantSkill;
		public bool autoQuickGotoWithItem;
		public bool hasClickOpenServerBtn;
		public bool isPopWelfarePackage;
		public Int32 lastSetPopWelfarePackageTime;

		// NOTE! don't use var name with "IsNewbie" because it has a local meaning 
		public bool CanShowPageNotice;
		public Int32 LastShowPageNoticeTime;
		public bool modifyJoystickCam;
		public bool modify2dViewCam;
		/// <summary>
		/// Defaults to ShowInScreen and is stored as an Int32.
		/// </summary>
		public CameraCtrlTypeForFight FightCamType;
        public Int32 LastSendProfileTime;
	}

	public struct DebugSetting
	{
		/// <summary>
		/// Defaults to 0 in DefaultDebugSetting.
		/// </summary>
		public float hostSpeed;
		public bool showStatistic, showBound, showID, showPos, showState, showCollide, showLocalChat, showHP;
	}

    /// <summary>
    /// A struct field, so methods taking ref SysSet edit it in place rather than a copy.
    /// </summary>
    public SystemSetting SysSet;
    public GameSetting GameSet;
    public DebugSetting DebugSet;

    /// <summary>
    /// Indexed by DlgSelectIndexEnum values; it can be shorter than COUNT until LoadDlgIndexSetting
    /// or a player switch fills it.
    /// </summary>
    public List<int> DlgSelectIndexValue = new List<int>(); // 存储的默认 对话框的 index;主要用于是否显示特效
    /// <summary>
    /// Created in the constructor and restarted after each connected save attempt and in
    /// DefaultGameConfigs.
    /// </summary>
    UECounter mCntSaveConf;                                           // counter for saving Game Config
    /// <summary>
    /// True blocks server uploads. It is set by DefaultGameSetting, cleared by UnMarshalGameConfig,
    /// and either by SetDefaultState.
    /// </summary>
    bool mIsDefaultState = true;                            // flags for unmarsha or normal ...
}
