/*
 * Shows one pending match registration in a list. UpdataInfo looks up a dungeon config for the
 * registration and uses the config's type to set the icon and the name text. Tick redraws the
 * elapsed waiting time. The cancel button sends the cancellation to whichever manager matches that
 * same config type. UpdataInfo has to run before Tick or a cancel click, because both rely on the
 * registration and config it stores.
 */
using UnityEngine;

public class DlgTeamWaitingCell : DlgChild
{
    public UILabel NameLabel;
    public UILabel TimeLabel;
    public DlgButton CancelBtn;
    public UISprite Icon;

    /// <summary>
    /// Registration passed to the last UpdataInfo call. Tick reads its BeginTime, and the cancel
    /// handler reads its type and instanceId.
    /// </summary>
    private UETeamPlatformBaseMan.RegisterInfo mDungeonInfo;
    /// <summary>
    /// Config looked up by UpdataInfo. Its type field picks both the label text and the manager
    /// that receives a cancel. While it is null, cancel does nothing.
    /// </summary>
    private DYNAMIC_INSTANCE_CONFIG config;
    /// <summary>
    /// Elapsed-seconds value last written to TimeLabel, so the text is rebuilt only when that
    /// number changes. The starting value of -1 makes the first Tick always write.
    /// </summary>
    private int mCacheTime = -1;

    public void UpdataInfo(UETeamPlatformBaseMan.RegisterInfo dungeonInfo)
    {
        CancelBtn.SetOnClickCallback(this.CancelMatchHandler);
        mDungeonInfo = dungeonInfo;
        // Arena, chaos war and blood registrations look up a fixed instance id. Battle
        // registrations and every other type use the registration's own instanceId.
        if(dungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.ARENA_INSTANCE)
        {
            config = UEDataUtil.GetDungeonConfig(4301);
        }else if(dungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.Battle_INSTANCE)
        {
            config = UEDataUtil.GetDungeonConfig(dungeonInfo.instanceId);
        }else if(dungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.CHAORS_WAR_INSTANCE)
        {
            config = UEDataUtil.GetDungeonConfig(UEChaorsWarMan.CHAORS_WAR_INSTANCEID);
        }else if(dungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.BLOOD_INSTANCE)
        {
            config = UEDataUtil.GetDungeonConfig(UEBloodArenaMan.BLOOD_INSTANCE_ID);
        }else
        {
            config = UEDataUtil.GetDungeonConfig(dungeonInfo.instanceId);
        }
        // An unknown instance id returns here, so the icon and name set by an earlier call stay on
        // screen.
        if (config == null)
            return;
        if (Icon != null)
        {
            // Both branches ask for the icon of the same config type; only random registrations
            // pass true.
            if(mDungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
            {
                UEUITools.SetSpriteName(Icon, UEDungeon.GetDungeonIcon((UEDungeon.DUNGEON_TYPE)config.type, true));
            }
            else
            {
                UEUITools.SetSpriteName(Icon, UEDungeon.GetDungeonIcon((UEDungeon.DUNGEON_TYPE)config.type, false));
            }
        }
        // Team dungeons, and config type 1, show the localized random-dungeon text for random
        // registrations and the name with difficulty otherwise. The name is empty when no dungeon
        // manager exists. A config type that matches none of these branches leaves NameLabel
        // unchanged.
        if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_TEAM || config.type == 1)
        {
            if (NameLabel != null)
            {
                if (mDungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
                {
                    NameLabel.text = UEGlobal.GetString("DUNGEON_RANDOM");
                }
                else
                {
                    NameLabel.text = UEGlobal.GetDungeon() != null ? UEGlobal.GetDungeon().GetNameWithDiffculty(config) : string.Empty;
                }
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_PARA)
        {
            if (NameLabel != null)
            {
                NameLabel.text = UEGlobal.GetString("ARENA_3V3");
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_BATTLE)
        {
            if (NameLabel != null)
            {
                NameLabel.text = UEGlobal.GetDungeon() != null ? UEGlobal.GetDungeon().GetNameWithDiffculty(config) : string.Empty;
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_CHAORS_WAR)
        {
            if (NameLabel != null)
            {
                NameLabel.text = UEGlobal.GetString("CHAOS_WAR");
            }
        }
        else if(config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_BLOOD)
        {
            if (NameLabel != null)
            {
                NameLabel.text = UEGlobal.GetString("BLOOD_WAR");
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (TimeLabel != null)
        {
            // Elapsed seconds are the current time minus BeginTime truncated to int. For example,
            // a BeginTime of 1000 and a current time of 1065 give 65, and TimeToString formats
            // that 65.
            int second = UETimeUtil.GetTime() - (int)mDungeonInfo.BeginTime;
            if (mCacheTime != second)
            {
                TimeLabel.text = UIUtility.TimeToString(UETimeUtil.GetTime() - (int)mDungeonInfo.BeginTime);
                mCacheTime = second;
            }
        }
    }

    /// <summary>
    /// Uses the same branches as the name text in UpdataInfo. Random team registrations cancel with
    /// id 0, the 3v3 arena always cancels with 0, and the other types pass the registration's
    /// instanceId. If the manager is missing, or the config type matches no branch, nothing is
    /// sent.
    /// </summary>
    void CancelMatchHandler()
    {
        if (config == null)
            return;
        if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_TEAM || config.type == 1)
        {
            UETeamDungeonMan tdm = UEGlobal.GetTeamDungeonMan();
            if (tdm != null)
            {
                if (mDungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
                {
                    tdm.DoRegisterCancel(0);
                }
                else
                {
                    tdm.DoRegisterCancel(mDungeonInfo.instanceId);
                }
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_PARA)
        {
            UEArenaMan arena = UEGlobal.GetArenaMan();
            if (arena != null)
            {
                arena.DoRegisterCancel(0);
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_BATTLE)
        {
            UEBattleMan battle = UEGlobal.GetBattleMan();
            if (battle != null)
            {
                battle.DoRegisterCancel(mDungeonInfo.instanceId);
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_CHAORS_WAR)
        {
            UEChaorsWarMan war = UEGlobal.GetChaorsWarMan();
            if (war != null)
            {
                war.DoRegisterCancel(mDungeonInfo.instanceId);
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.DUNG_BLOOD)
        {
            UEBloodArenaMan blood = UEGlobal.GetBloodArenaMan();
            if (blood != null)
            {
                blood.DoRegisterCancel(mDungeonInfo.instanceId);
            }
        }
    }
}
