/*
 * Turns server commands about the host player into client state changes and UI updates.
 * RegistGSCmdHost binds each command id to a static handler on a UEGSCmdHandler. Each handler
 * casts the UEGSCmd it receives to its own command type, reaches the managers, players and dialogs
 * it needs through UEGlobal or UIManager, applies the data, and refreshes a dialog only when it
 * exists or is shown. Several handlers compare incoming values with the ones still stored
 * (properties, exp, cash, reputation, vital) before overwriting them, so the order of reads and
 * writes inside them matters. Multi-mount invites and applies go through the message center, and
 * its callbacks send the replies back. Handlers return 0 on the normal path and 1 or 2 on the
 * early exits noted below.
 */
using System.Collections.Generic;
using UnityEngine;
using GNET;

/// <summary>
/// Has no fields: every member is static, and all state the handlers read or change lives in
/// objects reached through UEGlobal and UIManager.
/// </summary>
public class UEGSCmdHost
{
    //gscmd handle list
    public static int On_GSCmd_NOTIFY_HOST_POS(UEGSCmd gsCmd)
    {
        // The as-cast assumes this handler is registered only for NOTIFY_HOST_POS, so the command
        // always has this concrete type.
        UEGSS2CNotifyHostPos cmd = gsCmd as UEGSS2CNotifyHostPos;
        UEGameRun game_run = UEGlobal.GetGameRun();
        if (game_run != null)
        {
            // The game run applies the position first. The entry statistics below are sent only
            // when a game run exists and the command's reason byte is 0; ULV and ULVS both carry
            // the current host level.
            game_run.OnCmdHstGoto(cmd);
            //进图统计
            if (cmd.reason.Equals((byte)0))
            {
                //map_enter
                UEGrowthyMan.SendGrowthyPlayEndEvent(new UEPlayEndParam
                {
                    ULV = UEGlobal.GetHostPlayerLevel().ToString(),
                    ULVS = UEGlobal.GetHostPlayerLevel().ToString(),
                    PlayedStage = cmd.inst_id.ToString(),
                    LTG = GROWTHY_PLAYEND_TAG.MAP_ENTER.ToString(),
                    Mod = GROWTHY_PLAYEND_GMOD.FIELD_PLAY,
                });
            }
        }
        return 0;
    }

    //玩家停止普通攻击
    public static int On_GSCmd_NOTIFY_HOST_STOP_ATTACK(UEGSCmd gsCmd)
    {
        UEGSS2CHostStopAttack cmd = gsCmd as UEGSS2CHostStopAttack;
        return 0;
    }

    //角色死亡
    public static int On_GSCmd_NOTIFY_HOST_DIED(UEGSCmd gsCmd)
    {
        // Killed receives the killer id and the auto-revive flag. The revive dialog below depends
        // only on autoRevive, so it can still open when no host player object exists.
        UEGSS2CHostDied cmd = gsCmd as UEGSS2CHostDied;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            hostPlayer.Killed(cmd.idKiller, cmd.autoRevive);
        }
        //show revive button
        if (!cmd.autoRevive)
        {
            string sKiller = string.Empty;
            // The killer's name is looked up in the NPC manager first and then in the player
            // manager. If neither knows the id, the revive dialog gets an empty name.
            if (UEGlobal.GetNPCMan().GetNPC(cmd.idKiller) != null) sKiller = UEGlobal.GetNPCMan().GetNPC(cmd.idKiller).Name;
            else if (UEGlobal.GetPlayerMan().GetPlayer(cmd.idKiller) != null) sKiller = UEGlobal.GetPlayerMan().GetPlayer(cmd.idKiller).Name;
            // OpenDialog with false returns the dialog instance, and SetName runs only when one
            // comes back.
            DlgRevive reviveDlg = UEGlobal.GetUIMan().OpenDialog<DlgRevive>(false);
            if (reviveDlg != null)
            {
                reviveDlg.SetName(sKiller);
            }
        }
        return 0;
    }

    public static int On_GSCmd_RECEIVE_EXP(UEGSCmd gsCmd)
    {
        // The variable named receiveSkill holds the exp command. Task exp is also reported to the
        // league activity manager, and the EXPCOMPENSATION reason triggers GetCompensation. The
        // amount itself is credited only at the end, by expType.
        UEGSS2CReceiveExp receiveSkill = gsCmd as UEGSS2CReceiveExp;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (receiveSkill.reason == (byte)Exp_Reason.TASK && UEGlobal.GetLeagueActivityMan()!=null)
        {
            UEGlobal.GetLeagueActivityMan().OnReceiveTaskExp(receiveSkill.exp, receiveSkill.param);
        }
        if (receiveSkill.reason == (byte)Exp_Reason.EXPCOMPENSATION)
        {
            //ExpCompensation
            UEExpCompensationMan expCompensation = UEGlobal.GetExpCompensation();
            if (expCompensation != null)
            {
                expCompensation.GetCompensation();
            }
        }
        //顶部经验条显示
        DlgCommonExp dlgCommExp = UEGlobal.GetUIMan().OpenDialog<DlgCommonExp>(false);
        if (dlgCommExp != null && hostPlayer != null && hostPlayer.ExtProp != null)
        {
            // ReceiveExp gets the host's exp as it was before this command, because the amount is
            // added further down, together with the current level.
            dlgCommExp.ReceiveExp(receiveSkill, hostPlayer.ExtProp.exp, hostPlayer.Level);
        }

        //进度条
        DlgExpProgress dlgExpProgress = UEGlobal.GetUIMan().GetDialog<DlgExpProgress>();
        if (dlgExpProgress != null)
        {
            // The progress dialog is shown and marked Once only when it is hidden and the common
            // exp dialog's large-exp animation is playing.
            if (!dlgExpProgress.IsShow() && dlgCommExp != null && dlgCommExp._largeExp != null && dlgCommExp._largeExp.IsPlaying)
            {
                dlgExpProgress.Show();
                dlgExpProgress.Once = true;
            }

            DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
            // The progress label in the main dialog is hidden whenever the main dialog is missing
            // or not shown.
            if (dlgMain == null || !dlgMain.IsShow())
            {
                dlgExpProgress.ShowLabelInMain(false);
            }

        }
        // Exp is credited only when both the host player and its ExtProp exist; otherwise the
        // command only drives the UI above.
        if (hostPlayer != null && hostPlayer.ExtProp != null)
        {
            // expType decides where the amount goes. CURRENT adds to ExtProp.exp, STORE adds to
            // StoreExp, and HISTORY or any other value changes nothing.
            switch (receiveSkill.expType)
            {
                case (byte)ExpType.EXP_TYPE_CURRENT:
                    // At or above the level limit, the full-exp red point fires only when this
                    // gain crosses the threshold. For example, with curExp 900, exp 1000 and a
                    // gain of 150, 900 < 1000 and 1050 >= 1000, so it shows; with curExp already
                    // 1000, it does not.
                    if (hostPlayer.Level >= UEGlobal.GetPlayerMaxLevelLimit())
                    {
                        long curExp, exp;
                        UEPlayerUtil.GetExp(out curExp, out exp);
                        if (curExp < exp && curExp + receiveSkill.exp >= exp)
                        {
                            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.FullExpExchange, true);
                        }
                    }
                    // The add comes after the threshold check, so the check sees the exp from
                    // before this command.
                    hostPlayer.ExtProp.exp += receiveSkill.exp;
                    break;
                case (byte)ExpType.EXP_TYPE_STORE:
                    hostPlayer.StoreExp += receiveSkill.exp;
                    break;
                case (byte)ExpType.EXP_TYPE_HISTORY:
                    break;
            }
        }

        return 0;
    }

    public static int On_GSCmd_UNSELECT(UEGSCmd gsCmd)
    {
        UEGSS2CUnselect cmd = gsCmd as UEGSS2CUnselect;
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            // Passing 0 clears the selected target.
            player.SetSelTarget(0);
        }
        return 0;
    }


    public static int On_GSCmd_SELECT_TARGET(UEGSCmd gsCmd)
    {
        UEGSS2CSelectTarget cmd = gsCmd as UEGSS2CSelectTarget;
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            // The host's selection becomes whatever id the server chose.
            player.SetSelTarget(cmd.idTarget);
        }

        return 0;
    }

    public static int On_GSCmd_Own_Ext_Prop(UEGSCmd gsCmd)
    {
        UEGSS2COwnExtProp cmd = gsCmd as UEGSS2COwnExtProp;
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            // HandlePlayerPropInc reads player.ExtProp as the old values and the command as the
            // new ones, so it runs before OnMsgSetExtentProp handles the same command.
            HandlePlayerPropInc(cmd);
            player.OnMsgSetExtentProp(cmd);
            // ShowRevive runs on every property update, after the new values are passed on.
            player.ShowRevive();
            //竞技场界面死亡判定
            UEBloodArenaMan arenaMan = UEGlobal.GetBloodArenaMan();
            // In the blood arena, a dead host gets the death dialog. It is opened when it was
            // never created, or shown again when it exists but is hidden.
            if (arenaMan != null && arenaMan.IsInBloodArenaInstance() && player.IsDead())
            {
                DlgVision3V3Death death = UIManager.Instance.GetDialog<DlgVision3V3Death>();
                if (death == null)
                {
                    UIManager.Instance.OpenDialog<DlgVision3V3Death>(false);
                }
                else if (!death.IsShow())
                {
                    death.Show();
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Builds the list of stats that went up and hands it to the tip tween manager. Nothing is
    /// shown while ExtProp.IsInited is false or when the command's diffTip is 0.
    /// </summary>
    private static void HandlePlayerPropInc(UEGSS2COwnExtProp cmd)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null || cmd == null)
        {
            return;
        }
        if (!player.ExtProp.IsInited)
        {
            return;
        }
        if (cmd.diffTip == 0)
        {
            return;
        }
        // Each AddProp call pairs a stored value with the matching command value. Only increases
        // are added, so the list can end up empty.
        List<DlgTipProp.PlayerPropInc> lstInc = new List<DlgTipProp.PlayerPropInc>();
        // Max HP is compared against player.MaxHP, while every other stat here comes from
        // player.ExtProp.
        AddProp(lstInc, player.MaxHP, cmd.maxHp, "HOST_PROP_MAX_HP", true);
        // The two damage rows use the spread and the midpoint of the damage range. With an old
        // range of 100–140 and a new one of 110–160, the spread goes from 40 to 50 (+10) and the
        // midpoint from 120 to 135 (+15), so both rows are added.
        AddProp(lstInc, player.ExtProp.dmgHigh - player.ExtProp.dmgLow, cmd.dmgHigh - cmd.dmgLow, "HOST_PROP_DMG_HIGH", true);
        AddProp(lstInc, (player.ExtProp.dmgHigh + player.ExtProp.dmgLow) * 0.5f, (cmd.dmgHigh + cmd.dmgLow) * 0.5f, "HOST_PROP_DMG_LOW", true);
        // Elemental damage, mastery and resistance arrays are indexed by the Element_Type value,
        // one AddProp call per element.
        AddProp(lstInc, player.ExtProp.propDmg[(int)Element_Type.ELEMENT_TYPE_WATER], cmd.propDmg[(int)Element_Type.ELEMENT_TYPE_WATER], "HOST_PROP_DMG_WATER", true);
        AddProp(lstInc, player.ExtProp.propDmg[(int)Element_Type.ELEMENT_TYPE_FIRE], cmd.propDmg[(int)Element_Type.ELEMENT_TYPE_FIRE], "HOST_PROP_DMG_FIRE", true);
        AddProp(lstInc, player.ExtProp.propDmg[(int)Element_Type.ELEMENT_TYPE_WIND], cmd.propDmg[(int)Element_Type.ELEMENT_TYPE_WIND], "HOST_PROP_DMG_WIND", true);
        AddProp(lstInc, player.ExtProp.propDmg[(int)Element_Type.ELEMENT_TYPE_BRIGHT], cmd.propDmg[(int)Element_Type.ELEMENT_TYPE_BRIGHT], "HOST_PROP_DMG_BRIGHT", true);
        AddProp(lstInc, player.ExtProp.propDmg[(int)Element_Type.ELEMENT_TYPE_DARK], cmd.propDmg[(int)Element_Type.ELEMENT_TYPE_DARK], "HOST_PROP_DMG_DARK", true);
        AddProp(lstInc, player.ExtProp.def, cmd.def, "HOST_PROP_DEF", true);
        AddProp(lstInc, player.ExtProp.attack, cmd.attack, "HOST_PROP_ATTACK", true);
        AddProp(lstInc, player.ExtProp.armor, cmd.armor, "HOST_PROP_ARMOR", true);
        AddProp(lstInc, player.ExtProp.luckDmgRate, cmd.luckDmgRate, "HOST_PROP_LUCK_DMG_RATE", true);
        AddProp(lstInc, player.ExtProp.critRate, cmd.critRate, "HOST_PROP_CRIT_RATE", true);
        AddProp(lstInc, player.ExtProp.impairCritRate, cmd.impairCritRate, "HOST_PROP_IMPAIR_CRIT_RATE", true);
        AddProp(lstInc, player.ExtProp.critDmgRatio, cmd.critDmgRatio, "HOST_PROP_CRIT_DMG_RATIO", true);
        AddProp(lstInc, player.ExtProp.impairCritDmgRatio, cmd.impairCritDmgRatio, "HOST_PROP_IMPAIR_CRIT_DMG_RATIO", true); 
        // Both HP regeneration rows pass isSpeed true, so the tip entry carries that flag as well.
        AddProp(lstInc, player.ExtProp.hpGen[(int)GEN.GEN_CUR], cmd.hpGen[(int)GEN.GEN_CUR], "HOST_PROP_HP_GEN1", true, true);
        AddProp(lstInc, player.ExtProp.hpGen[(int)GEN.GEN_NOCMBT], cmd.hpGen[(int)GEN.GEN_NOCMBT], "HOST_PROP_HP_GEN0", true, true);
        // Mastery and resistance rows pass isInt false, which AddProp turns into isPercent true.
        AddProp(lstInc, player.ExtProp.master[(int)Element_Type.ELEMENT_TYPE_WATER], cmd.master[(int)Element_Type.ELEMENT_TYPE_WATER], "HOST_PROP_MATSTER_WATER", false);
        AddProp(lstInc, player.ExtProp.master[(int)Element_Type.ELEMENT_TYPE_FIRE], cmd.master[(int)Element_Type.ELEMENT_TYPE_FIRE], "HOST_PROP_MATSTER_FIRE", false);
        AddProp(lstInc, player.ExtProp.master[(int)Element_Type.ELEMENT_TYPE_WIND], cmd.master[(int)Element_Type.ELEMENT_TYPE_WIND], "HOST_PROP_MATSTER_WIND", false);
        AddProp(lstInc, player.ExtProp.master[(int)Element_Type.ELEMENT_TYPE_BRIGHT], cmd.master[(int)Element_Type.ELEMENT_TYPE_BRIGHT], "HOST_PROP_MATSTER_BRIGHT", false);
        AddProp(lstInc, player.ExtProp.master[(int)Element_Type.ELEMENT_TYPE_DARK], cmd.master[(int)Element_Type.ELEMENT_TYPE_DARK], "HOST_PROP_MATSTER_DARK", false);
        AddProp(lstInc, player.ExtProp.resist[(int)Element_Type.ELEMENT_TYPE_WATER], cmd.resist[(int)Element_Type.ELEMENT_TYPE_WATER], "HOST_PROP_RESIST_WATER", false);
        AddProp(lstInc, player.ExtProp.resist[(int)Element_Type.ELEMENT_TYPE_FIRE], cmd.resist[(int)Element_Type.ELEMENT_TYPE_FIRE], "HOST_PROP_RESIST_FIRE", false);
        AddProp(lstInc, player.ExtProp.resist[(int)Element_Type.ELEMENT_TYPE_WIND], cmd.resist[(int)Element_Type.ELEMENT_TYPE_WIND], "HOST_PROP_RESIST_WIND", false);
        AddProp(lstInc, player.ExtProp.resist[(int)Element_Type.ELEMENT_TYPE_BRIGHT], cmd.resist[(int)Element_Type.ELEMENT_TYPE_BRIGHT], "HOST_PROP_RESIST_BRIGHT", false);
        AddProp(lstInc, player.ExtProp.resist[(int)Element_Type.ELEMENT_TYPE_DARK], cmd.resist[(int)Element_Type.ELEMENT_TYPE_DARK], "HOST_PROP_RESIST_DARK", false);
        // With no increases, no tween is queued.
        if (lstInc == null || lstInc.Count <= 0)
        {
            return;
        }
        // The list is passed as the single element of an object array under the Prop tween type.
        if (UEGlobal.GetTipTweenMan() != null)
            UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.Prop, new object[] { lstInc });
    }

    /// <summary>
    /// Appends one tip entry when newValue exceeds oldValue. The entry holds the difference, the
    /// localized text for the name key, and the percent and speed flags. Equal or lower values add
    /// nothing.
    /// </summary>
    public static void AddProp(List<DlgTipProp.PlayerPropInc> incList, float oldValue, float newValue, string name, bool isInt, bool isSpeed = false)
    {
        // With oldValue 1000 and newValue 1200, offset is 200 and an entry with num 200 is added.
        // With 1200 then 1000, offset is -200 and the method returns.
        float offset = newValue - oldValue;
        if (offset <= 0f)
        {
            return;
        }
        DlgTipProp.PlayerPropInc item = new DlgTipProp.PlayerPropInc();
        item.num = offset;
        item.name = UEGlobal.GetString(name);
        // isPercent is the inverse of isInt, so callers pass false for stats shown as percentages.
        item.isPercent = !isInt;
        item.isSpeed = isSpeed;
        incList.Add(item);
    }

    public static int On_GSCmd_Host_Skill_Data(UEGSCmd gsCmd)
    {
        // The same skillData goes to four skill managers: the user skill map, passive, blood and
        // league. Each is skipped when its manager is absent.
        UEGSS2CHostSkillData cmd = gsCmd as UEGSS2CHostSkillData;
        UEHostUser user = UEGlobal.GetHostUser();
        if (user != null)
        {
            user.UserSkillMan.InitSkillMap(cmd.skillData);
        }
        UEPassiveSkillMan passiveSkillMan = UEGlobal.GetPassiveSkillMan();
        if (passiveSkillMan != null)
        {
            passiveSkillMan.InitSkillMap(cmd.skillData);
        }
        UESkillBloodMan bloodMan = UEGlobal.GetSkillBloodMan();
        if (bloodMan != null)
        {
            bloodMan.InitSkillMap(cmd.skillData);
        }
        UESkillLeagueMan leagueMan = UEGlobal.GetSkillLeagueMan();
        if (leagueMan != null)
        {
            leagueMan.InitSkillMap(cmd.skillData);
        }
        return 0;
    }

    public static int On_GSCmd_Host_Learn_Skill(UEGSCmd gsCmd)
    {
        UEGSS2CHostLearnSkill cmd = gsCmd as UEGSS2CHostLearnSkill;
        // Only ret 0 is handled. Any other result leaves every manager and dialog unchanged.
        if (cmd.ret == 0)
        {
            UEHostUser user = UEGlobal.GetHostUser();
            if (user != null)
            {
                //growthy
                UEItemParam itemParam = new UEItemParam();
                itemParam.TAG = GROWTHY_ITEM_TAG.CHANGE;
                itemParam.CAT = GROWTHY_ITEM_ICAT.SKILL;
                itemParam.RSLT = GROWTHY_ITEM_RSLT.SUCCESS;
                itemParam.RSN = GROWTHY_ITEM_RSN.G_UNLOCK_SKILL_TREE;
                itemParam.ITEM_ID = cmd.skill_id.ToString();
                itemParam.ITEM_C = 1;
                itemParam.ITEM_NM = "SKILL";
                itemParam.ILV = cmd.real_level.ToString();
                // ILV_S records the skill's base level before OnHostLearnSkill applies the new
                // one, and "0" when the skill was not known yet. So the analytics event is sent
                // first.
                UESkill skillTemp = user.UserSkillMan.GetSkill(cmd.skill_id);
                if (skillTemp != null)
                    itemParam.ILV_S = skillTemp.GetBaseLevel().ToString();
                else
                    itemParam.ILV_S = "0";//原来没有该技能,升级至1级
                UEGrowthyMan.SendGrowthyItemEvent(itemParam);
                user.UserSkillMan.OnHostLearnSkill(cmd.skill_id, cmd.base_level);
            }
            SkillsMan skillMan = UEGlobal.GetSkillMan();
            if (skillMan != null)
            {
                //被动技
                if (skillMan.IsPassiveSkill(cmd.skill_id))
                {
                    DlgSkillPassive dlgPassive = UEGlobal.GetUIMan().GetDialog<DlgSkillPassive>();
                    if (dlgPassive != null)
                    {
                        // Each manager's LearnSkillRe runs only inside the check for its dialog.
                        // While that dialog has not been created, the manager is not told about
                        // the learned skill here.
                        UEPassiveSkillMan passiveSkillMan = UEGlobal.GetPassiveSkillMan();
                        if (passiveSkillMan != null)
                        {
                            passiveSkillMan.LearnSkillRe(cmd.skill_id, cmd.base_level);
                        }
                        dlgPassive.PlayUpgradeEffect(cmd.skill_id);
                        dlgPassive.UpdateShow();
                    }
                    //血脉技能
                    DlgSkillBlood dlgBlood = UEGlobal.GetUIMan().GetDialog<DlgSkillBlood>();
                    if (dlgBlood != null)
                    {
                        UESkillBloodMan skillBloodMan = UEGlobal.GetSkillBloodMan();
                        if (skillBloodMan != null)
                        {
                            skillBloodMan.LearnSkillRe(cmd.skill_id, cmd.base_level);
                        }
                        dlgBlood.PlayUpgradeEffect(cmd.skill_id);
                        dlgBlood.UpdateShow();
                    }
                    //联盟技能
                    DlgLeagueSkill dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgLeagueSkill>();
                    if (dlgLeague != null)
                    {
                        UESkillLeagueMan leagueMan = UEGlobal.GetSkillLeagueMan();
                        if (leagueMan != null)
                        {
                            leagueMan.LearnSkillRe(cmd.skill_id, cmd.base_level);
                        }
                        dlgLeague.PlayUpgradeEffect(cmd.skill_id);
                        dlgLeague.UpdateShow(false);
                    }
                }
                //主动技
                else
                {
                    //如果符文又符文便更新符文库
                    UESkillRuneMan runeMan = UEGlobal.GetSkillRuneMan();
                    if (runeMan != null)
                    {
                        runeMan.LearnSkill(cmd.skill_id, cmd.base_level);
                    }
                    // The skill guide is set only when the skill reaches base level 1 and the help
                    // hint manager reports CanGuideSkill.
                    if (cmd.base_level == 1 && UEGlobal.GetHelpHintMan() != null && UEGlobal.GetHelpHintMan().CanGuideSkill)
                    {
                        UEGlobal.GetHelpHintMan().SetGuideSkill(cmd.skill_id);
                    }
                }
                // The active skill dialog plays the upgrade effect and refreshes on both the
                // passive and active branches.
                DlgSkillActive dlgActive = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
                if (dlgActive != null)
                {
                    dlgActive.PlayUpgradeEffect(cmd.skill_id);
                    dlgActive.UpdateShow();
                }
            }
        }
        return 0;
    }

    public static int On_GSCmd_Stop_Skill(UEGSCmd gsCmd)
    {
        UEGSS2CStopSkill cmd = gsCmd as UEGSS2CStopSkill;
        // The stop is routed by who: the host player, then another player or an NPC by id range.
        // An id matching none of them, or an object not loaded, is ignored.
        if (cmd.who == UEGlobal.GetHostPlayerID())
        {
            UEHostPlayer host_player = UEGlobal.GetHostPlayer();
            if (host_player != null)
                host_player.OnGSCmdStopSkill(cmd);
        }
        else
        {
            if (UENetDef.IsPlayerID(cmd.who))
            {
                UEElsePlayer player = UEGlobal.GetElsePlayer(cmd.who);
                if (player != null)
                    player.OnGSCmdStopSkill(cmd);
            }
            else if (UENetDef.IsNPCID(cmd.who))
            {
                UENPC npc = UEGlobal.GetNPC(cmd.who);
                if (npc != null)
                    npc.OnGSCmdStopSkill(cmd);
            }
        }
        return 0;
    }

    public static int On_GSCmd_CoolDown_Data(UEGSCmd gsCmd)
    {
        UEGSS2CCoolDownData cmd = gsCmd as UEGSS2CCoolDownData;
        UEHostUser user = UEGlobal.GetHostUser();
        // Returns 1 without touching anything when there is no host user or cool-time manager.
        UEHostCoolTime coolTimeMan = user != null ? user.CoolTimeMan : null;
        if (coolTimeMan == null)
            return 1;

        // The loop runs cmd.count times over itemList. Each entry sets the current and maximum
        // cooldown for its index.
        for (int i = 0; i < cmd.count; i++)
        {
            UEGSS2CCoolDownData.item t = cmd.itemList[i];
            coolTimeMan.SetCoolTime(t.idx, t.cdTime, t.maxCDTime);
        }

        return 0;
    }

    public static int On_GSCmd_Set_CoolDown(UEGSCmd gsCmd)
    {
        UEGSS2CSetCoolDown cmd = gsCmd as UEGSS2CSetCoolDown;
        UEHostUser user = UEGlobal.GetHostUser();
        UEHostCoolTime coolTimeMan = user != null ? user.CoolTimeMan : null;
        if (coolTimeMan == null)
            return 1;

        // A single cooldown is set with cdTime as both the remaining and the maximum time.
        coolTimeMan.SetCoolTime(cmd.idx, cmd.cdTime, cmd.cdTime);
        return 0;
    }

    //notify skill sealed
    public static int On_GSCmd_Notify_Seal(UEGSCmd gsCmd)
    {
        UEGSS2CHostNotifySeal cmd = gsCmd as UEGSS2CHostNotifySeal;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // The host's whole state flag set is replaced with the server's, not merged.
            host.States = cmd.hostStateFlag;
            // With either seal state set, the FSM receives EVENT_CONTROLLED only when its current
            // state is not already the controlled state. Sending it again is avoided.
            if (host.DoHaveState((ulong)STATE.STATE_ENTER_SEAL_BOTH) || host.DoHaveState((ulong)STATE.STATE_ENTER_SEAL_SKILL))
            {
                UEHostStateControlled state_controlled = host.FSM.GetCurStateAs_Controlled();

                //host already in controlled state
                if (state_controlled == null)
                {
                    host.FSM.OnEvent(EVENT_ID.EVENT_CONTROLLED);
                }
            }
        }
        return 0;
    }

    //Dispel sealed skill
    public static int On_GSCmd_Dispel_Seal(UEGSCmd gsCmd)
    {
        UEGSS2CHostDispelSeal cmd = gsCmd as UEGSS2CHostDispelSeal;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // Dispelling only replaces the flag set; no FSM event is sent here.
            host.States = cmd.hostStateFlag;
        }
        return 0;
    }

    public static int On_GSCmd_Update_Self_Speed(UEGSCmd gsCmd)
    {
        UEGSS2CUpdateSelfSpeed cmd = gsCmd as UEGSS2CUpdateSelfSpeed;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.ExtProp != null)
        {
            // Run, mount and fly speeds are overwritten together. Nothing happens when ExtProp is
            // missing.
            host.ExtProp.runSpeed = cmd.speed;
            host.ExtProp.mountSpeed = cmd.mount_speed;
            host.ExtProp.flySpeed = cmd.fly_speed;
        }
        return 0;
    }

    //PLAYER_QTE_NOTIFY
    public static int On_GSCmd_PLAYER_QTE_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerQTENotify cmd = gsCmd as UEGSS2CPlayerQTENotify;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // The host player handles the QTE notification itself.
            host.OnCmdQteNotify(cmd);
        }
        return 0;
    }

    /* 时装相关消息处理 */
    public static int On_GSCmd_Player_Skin_Data(UEGSCmd gsCmd)
    {
        // The direct cast throws InvalidCastException if another command type arrives, where the
        // as-casts in the handlers above yield null instead.
        UEGSS2CPlayerSkinData cmd = (UEGSS2CPlayerSkinData)gsCmd;
        UEHostUserSkin skinMan = UEGlobal.GetUserSkin();
        if (skinMan != null)
        {
            skinMan.SetSkinData(cmd);
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // OnAllDataReady and the user info report follow the skin data, and only when a host
            // player exists.
            host.OnAllDataReady();
            UEGrowthyMan.SendUserInfo(); 
        }
        return 0;
    }

    public static int On_GSCmd_Player_Unlock_Skin(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerUnlockSkin cmd = (UEGSS2CPlayerUnlockSkin)gsCmd;
        UEHostUserSkin skinMan = UEGlobal.GetUserSkin();
        if (skinMan != null)
        {
            skinMan.OnMsgUnlockSkin(cmd.skin_id, cmd.end_time);
        }
        //CMD can be received even if dlg not exist
        DlgSkin dlgSkin = UEGlobal.GetUIMan().GetDialog<DlgSkin>();
        if (dlgSkin != null)
        {
            dlgSkin.UpdateView();
        }
        return 0;
    }

    /* 坐骑相关消息处理 */
    public static int On_GSCmd_Mount_Info(UEGSCmd gsCmd)
    {
        UEGSS2CMountInfo cmd = (UEGSS2CMountInfo)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();

        if (mountMan != null)
        {
            // A positive switch_tid becomes the active mount before the manager processes the
            // info. Zero or negative keeps the current one.
            if (cmd.switch_tid > 0)
                mountMan.ActiveMount = (uint)cmd.switch_tid;
            mountMan.OnMsgMountInfo(cmd);
        }

        return 0;
    }


    //坐骑解锁
    public static int On_GsCmd_Mount_Unlock(UEGSCmd gsCmd)
    {
        UEGSS2CMountUnlock cmd = (UEGSS2CMountUnlock)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();

        if (mountMan != null)
        {
            if (cmd.switch_tid > 0)
                mountMan.ActiveMount = (uint)cmd.switch_tid;
            mountMan.OnMsgMountUnlock(cmd);
            //坐骑解锁 growthy
            if (mountMan.GetUnlockMountInfo(cmd.tid) != null)
            {
                UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.RIDING, GROWTHY_USERITEM_STATETYPE.OWN, cmd.tid.ToString(), mountMan.GetUnlockMountInfo(cmd.tid).MountLevel.ToString());
            }
        }

        return 0;
    }

    //装配模式下坐骑装配 取消装配
    public static int On_GsCmd_Mount_Equip(UEGSCmd gsCmd)
    {
        UEGSS2CMountEquipResult cmd = (UEGSS2CMountEquipResult)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();

        if (mountMan != null)
        {
            // This and the following mount equip handlers forward their result to the mount
            // manager and do nothing when it is absent.
            mountMan.OnMsgMountEquip(cmd);

        }

        return 0;
    }

    //坐骑卸载装备
    public static int On_GsCmd_Mount_Unload_Equip(UEGSCmd gsCmd)
    {
        UEGSS2CMountUnloadEquipResult cmd = (UEGSS2CMountUnloadEquipResult)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();

        if (mountMan != null)
        {
            mountMan.OnMsgMountUnloadEquip(cmd);

        }

        return 0;
    }

    //坐骑装备列表
    public static int On_GsCmd_Mount_Equip_Info(UEGSCmd gsCmd)
    {
        UEGSS2CMountEquipAllInfo cmd = (UEGSS2CMountEquipAllInfo)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();

        if (mountMan != null)
        {
            mountMan.OnMsgMountEquipAllInfo(cmd);
        }

        return 0;
    }

    //坐骑装备强化结果
    public static int On_GsCmd_Mount_Equip_Empower_Re(UEGSCmd gsCmd)
    {
        UEGSS2CMountEquipEmpowerResult cmd = (UEGSS2CMountEquipEmpowerResult)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();

        if (mountMan != null)
        {
            mountMan.OnMsgMountEquipEmpower(cmd);
        }

        return 0;
    }

    //坐骑装备升级结果
    public static int On_GsCmd_Mount_Equip_Upgrade_Re(UEGSCmd gsCmd)
    {
        UEGSS2CMountEquipUpgradeResult cmd = (UEGSS2CMountEquipUpgradeResult)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();

        if (mountMan != null)
        {
            mountMan.OnMsgMountEquipUpgrade(cmd);
        }

        return 0;
    }

    //坐骑限时激活
    public static int On_GSCmd_Mount_Time_Limit_Active(UEGSCmd gsCmd)
    {
        UEGSS2CMount_Time_Limit_Active cmd = (UEGSS2CMount_Time_Limit_Active)gsCmd;
        UEHostUser host_user = UEGlobal.GetHostUser();
        UEHostPlayer host_player = UEGlobal.GetHostPlayer();
        // The time-limited activation reaches HostMount only when both the host user and the host
        // player exist.
        if (host_user != null && host_player != null)
        {
            host_user.HostMount.OnMsgMountTimeLimitActiveInfo(cmd);
        }
        return 0;
    }
    //升级坐骑
    public static int On_GSCmd_Mount_Upgrade(UEGSCmd gsCmd)
    {
        UEGSS2CMountUpgrade cmd = (UEGSS2CMountUpgrade)gsCmd;
        UEHostUser host_user = UEGlobal.GetHostUser();
        if (host_user != null)
        {
            // Upgrade and break results go through host_user.HostMount rather than GetHostMount.
            host_user.HostMount.OnMsgMountUpgrade(cmd);
        }
        return 0;
    }
    //幻化坐骑
    public static int On_GSCmd_Mount_Break(UEGSCmd gsCmd)
    {
        UEGSS2CMountBreak cmd = (UEGSS2CMountBreak)gsCmd;
        UEHostUser host_user = UEGlobal.GetHostUser();
        if (host_user != null)
        {
            host_user.HostMount.OnMsgMountBreak(cmd);
        }
        return 0;
    }
    public static int On_GSCmd_Mount_Ride(UEGSCmd gsCmd)
    {
        UEGSS2CMountRide cmd = (UEGSS2CMountRide)gsCmd;
        // cmd.tid selects the rider. Unknown players are ignored, and type values other than 0 and
        // 1 do nothing.
        UEPlayer player = UEGlobal.GetPlayer(cmd.tid);
        if (player != null)
        {
            // Type 0 dismounts by passing mount 0 to MountPet.
            if (cmd.type == 0)
            {
                player.MountPet(0, false);
                if (player.IsHostPlayer())
                {
                    // For the host, dismounting also clears the multi-mount leader and seat.
                    player.MultiMountLeader = 0;
                    player.MultiMountPos = 0;
                    UEHostPlayer hostPlayer = player as UEHostPlayer;
                    // A pending skillToCast is cast once the host is off the mount and is then
                    // reset to 0, so it fires only once.
                    if (hostPlayer != null && hostPlayer.skillToCast > 0)
                    {
                        hostPlayer.skillHandeler.CastSkill(hostPlayer.skillToCast, false, 0, true);
                        hostPlayer.skillToCast = 0;
                    }
                }
                //坐骑乘骑 growthy
                if (UEGlobal.GetHostMount() != null && UEGlobal.GetHostMount().GetUnlockMountInfo((int)cmd.tid) != null)
                {
                    UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.RIDING, GROWTHY_USERITEM_STATETYPE.EQUIP, cmd.tid.ToString(), UEGlobal.GetHostMount().GetUnlockMountInfo((int)cmd.tid).MountLevel.ToString());
                }

            }


            else if (cmd.type == 1)
            {
                // Type 1 mounts cmd.mountID, with active true when cmd.active is positive.
                if (player.IsHostPlayer())
                {
                    UEHostPlayer hostPlayer = player as UEHostPlayer;
                    UEHostUser user = UEGlobal.GetHostUser();
                    if (hostPlayer != null && user != null)
                    {
                        // While the host is in PrepareFighting, nothing is mounted locally. A
                        // RIDE_OFF request for that mount is sent instead.
                        if (hostPlayer.PrepareFighting)//装配模式下坐骑不放出
                        {
                            user.HostMount.RequestMount((int)MountAction.RIDE_OFF, cmd.mountID);
                        }
                        else
                        {
                            hostPlayer.MountPet((uint)cmd.mountID, (cmd.active > 0));
                        }
                    }
                }
                else
                {
                    player.MountPet((uint)cmd.mountID, (cmd.active > 0));
                }
                //坐骑下骑 growthy
                if (UEGlobal.GetHostMount() != null && UEGlobal.GetHostMount().GetUnlockMountInfo((int)cmd.tid) != null)
                {
                    UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.RIDING, GROWTHY_USERITEM_STATETYPE.DELETE, cmd.tid.ToString(), UEGlobal.GetHostMount().GetUnlockMountInfo((int)cmd.tid).MountLevel.ToString());
                }
            }
        }
        
        return 0;
    }

    public static int On_GSCmd_Mount_Ride_Invite(UEGSCmd gsCmd)
    {
        UEGSS2CPlyaerBindRideInvite cmd = (UEGSS2CPlyaerBindRideInvite)gsCmd;
        string name = UEGlobal.GetPlayerName(cmd.who);
        // Without a known name, the handler requests the inviter's brief info and returns 2
        // without showing or answering the invite.
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(cmd.who);
            return 2;
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // A team member's invite is accepted at once with reply 0, but only when the
            // autoAgreeLeaderInvite setting is on. Otherwise it becomes a message-center invite.
            if (host.Team != null && host.Team.GetMemberById(cmd.who) != null && UEGlobal.GetConfig().GameSet.autoAgreeLeaderInvite)
            {
                UEC2SCmd.MountMultiInviteReply(cmd.who, 0);
            }
            else
            {
                UEMessageCenterMan messagecenter = UEGlobal.GetMessageCenter();
                if (messagecenter != null)
                {
                    string tip = string.Format(UEGlobal.GetString("MOUNT_MULTI_OTHER_INVITE_SEND"), name);
                    UEMessageCenterMan.InviteInfo inviteInfo = new UEMessageCenterMan.InviteInfo();
                    inviteInfo.Roleid = cmd.who;
                    inviteInfo.Name = name;
                    inviteInfo.Desc = tip;
                    // The invite records its creation time, and level and profession are filled in
                    // only when the inviter is loaded as a player.
                    inviteInfo.time = UETimeUtil.GetTime();
                    inviteInfo.InvType = UEMessageCenterMan.InviteType.MultiInvite;
                    UEPlayer player = UEGlobal.GetPlayer(cmd.who);
                    if (player != null)
                    {
                        inviteInfo.Level = player.Level;
                        inviteInfo.Profession = player.Profession;
                    }
                    // MultiMountInviteCallback receives the invite info back as the object
                    // argument when the message is answered.
                    messagecenter.AddMessage(tip, UEMessageCenterMan.MessageType.Invite, MultiMountInviteCallback, inviteInfo);
                }
            }
        }

        return 0;
    }

    public static void MultiMountInviteCallback(bool b, System.Object obj)
    {
        UEMessageCenterMan.InviteInfo info = obj as UEMessageCenterMan.InviteInfo;
        if (info != null)
        {
            // Accepting maps to reply 0 and refusing to reply 1, the same values the auto-accept
            // path sends.
            int param = b ? 0 : 1;
            UEC2SCmd.MountMultiInviteReply(info.Roleid, param);
        }
    }
    public static int On_GSCmd_Mount_Ride_Ride_InviteReply(UEGSCmd gsCmd)
    {
        UEGSS2CPlyaerBindRideInviteReply cmd = (UEGSS2CPlyaerBindRideInviteReply)gsCmd;
        // Reply 0 shows the agree text and anything else the refuse text. Both are shown with the
        // ERROR message type.
        if (cmd.param == 0)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_OTHER_INVITE_AGREE"), UEGlobal.GetPlayerName(cmd.who, true)), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_OTHER_INVITE_REFUSED"), UEGlobal.GetPlayerName(cmd.who, true)), DlgTipMan.MessageType.ERROR);
        }
        return 0;
    }
    public static int On_GSCmd_Mount_Ride_Join(UEGSCmd gsCmd)
    {
        UEGSS2CPlyaerBindRideJoin cmd = (UEGSS2CPlyaerBindRideJoin)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();
        if (mountMan != null)
        {
            // Leader, member and seat are passed on, so the mount manager decides how the join
            // applies to the host.
            mountMan.OnMsgMultiMountJoinRecieve(cmd.leader, cmd.member_id, cmd.bind_pos);
        }

        return 0;
    }

    public static int On_GSCmd_Mount_Ride_Apply(UEGSCmd gsCmd)
    {
        UEGSS2CPlyaerBindRideApply cmd = (UEGSS2CPlyaerBindRideApply)gsCmd;
        string name = UEGlobal.GetPlayerName(cmd.who);
        // The same early exit as invites: an unknown name triggers a brief-info request and a
        // return of 2.
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.GetSession().RequestPlayerBriefInfo(cmd.who);
            return 2;
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // Unlike invites, an apply from any team member is accepted with reply 0 without
            // checking the auto-agree setting.
            if (host.Team != null && host.Team.GetMemberById(cmd.who) != null)
            {
                UEC2SCmd.MountMultiApplyReply(cmd.who, 0);
            }
            else
            {
                UEMessageCenterMan messagecenter = UEGlobal.GetMessageCenter();
                if (messagecenter != null)
                {
                    string tip = string.Format(UEGlobal.GetString("MOUNT_MULTI_OTHER_REQUEST_SEND"), name);
                    UEMessageCenterMan.InviteInfo inviteInfo = new UEMessageCenterMan.InviteInfo();
                    inviteInfo.Roleid = cmd.who;
                    inviteInfo.Name = name;
                    inviteInfo.Desc = tip;
                    inviteInfo.time = UETimeUtil.GetTime();
                    inviteInfo.InvType = UEMessageCenterMan.InviteType.MultiReQuest;
                    UEPlayer player = UEGlobal.GetPlayer(cmd.who);
                    if (player != null)
                    {
                        inviteInfo.Level = player.Level;
                        inviteInfo.Profession = player.Profession;
                    }
                    messagecenter.AddMessage(tip, UEMessageCenterMan.MessageType.Invite, MultiMountApplyCallback, inviteInfo);
                }
            }
        }

        return 0;
    }
    public static void MultiMountApplyCallback(bool b, System.Object obj)
    {
        UEMessageCenterMan.InviteInfo info = obj as UEMessageCenterMan.InviteInfo;
        if (info != null)
        {
            // true maps to reply 0 and false to 1 for MountMultiApplyReply.
            int param = b ? 0 : 1;
            UEC2SCmd.MountMultiApplyReply(info.Roleid, param);
        }
    }
    public static int On_GSCmd_Mount_Ride_Ride_ApplyReply(UEGSCmd gsCmd)
    {
        UEGSS2CPlyaerBindRideApplyReply cmd = (UEGSS2CPlyaerBindRideApplyReply)gsCmd;
        if (cmd.param == 0)
        {
            // Apply replies follow the same 0-means-agree rule as invite replies.
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_OTHER_REQUEST_AGREE"), UEGlobal.GetPlayerName(cmd.who, true)), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_OTHER_REQUEST_REFUSED"), UEGlobal.GetPlayerName(cmd.who, true)), DlgTipMan.MessageType.ERROR);
        }
        return 0;
    }

    public static int On_GSCmd_Mount_Ride_Cancle(UEGSCmd gsCmd)
    {
        UEGSS2CPlyaerBindRideLeave cmd = (UEGSS2CPlyaerBindRideLeave)gsCmd;
        UEHostMount mountMan = UEGlobal.GetHostMount();
        if (mountMan != null)
        {
            // Leaving a shared mount passes the same leader, member and seat trio as joining.
            mountMan.OnMsgMultiMountCancle(cmd.leader, cmd.member_id, cmd.bind_pos);
        }
        return 0;
    }

	//玩家声望信息
    public static int On_GSCmd_Player_Reputation(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerReputation cmd = (UEGSS2CPlayerReputation)gsCmd;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // The full reputation array and its flag are replaced together.
            host.Reputation = cmd.reputation;
            host.ReputationFlag = cmd.flag;
        }
        return 0;
    }
	
	//玩家某项声望值变化
    public static int On_GSCmd_Player_Reputation_Change(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerReputationChange cmd = (UEGSS2CPlayerReputationChange)gsCmd;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // Index 61 shows a league contribution tip for the gain only. The difference is taken
            // against the value still stored, so a drop or no change shows nothing.
            if (cmd.index == 61)
            {
                DlgTipMan dialog = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
                if (dialog != null && cmd.new_reputation - host.Reputation[cmd.index] > 0)
                {
                    dialog.ShowLeagueContribution(cmd.new_reputation - host.Reputation[cmd.index]);
                }
            }
            //生活阅历
            if (cmd.index == 58)
            {
                // Index 58 uses the same gain-only rule, with ShowPlayerRepuSpread.
                DlgTipMan dialog = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
                if (dialog != null && cmd.new_reputation - host.Reputation[cmd.index] > 0)
                {
                    dialog.ShowPlayerRepuSpread(cmd.new_reputation - host.Reputation[cmd.index]);
                }
            }
            // The new value is stored only after both tips have computed their differences. Moving
            // this line above them would make every difference 0.
            host.Reputation[cmd.index] = cmd.new_reputation;
        }
        // This check uses only the command, so it runs even without a host player. Index 62
        // reaching 3 opens the switch-profession dialog tip.
        if (cmd.index == 62 && cmd.new_reputation == 3)
        {
            DlgSwitchProf dlg = UEGlobal.GetUIMan().OpenDialog<DlgSwitchProf>(false);
            if (dlg != null)
            {
                dlg.ShowTip();
            }
        }
        return 0;
    }
	
	//主角进入安全区
    public static int On_GSCmd_HOST_ENTER_SANCTUARY(UEGSCmd gsCmd)
    {
        UEGSS2CHostEnterSanctuary cmd = (UEGSS2CHostEnterSanctuary)gsCmd;
        // A command for another instance than the current world returns 2 before anything changes.
        // When there is no current world, the check is skipped.
        if (UEGlobal.GetCurWorld() != null && cmd.instancesId != UEGlobal.GetCurWorld().InstanceID)
        {
            return 2;
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // The sanctuary flag is set before the UI checks, so it is updated even when the
            // notice below is suppressed.
            host.InSanctuary = true;
            DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
            // No notice is shown while the loading or scene-open dialog is visible; both cases
            // return 2.
            if (dlgLoading != null && dlgLoading.IsShow())
            {
                return 2;
            }
            DlgSceneOpen dlgOpen = UEGlobal.GetUIMan().GetDialog<DlgSceneOpen>();
            if (dlgOpen != null && dlgOpen.IsShow())
            {
                return 2;
            }
            // The notice appears only for hosts at level 30 or above.
            if (host.Level >= 30)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOST_IN_SANCTUARY"), DlgTipMan.MessageType.ERROR);
            }
        }
        return 0;
    }

	//主角出安全区
    public static int On_GSCmd_HOST_LEAVE_SANCTUARY(UEGSCmd gsCmd)
    {
        UEGSS2CHostLeaveSanctuary cmd = (UEGSS2CHostLeaveSanctuary)gsCmd;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // Leaving has no instance check; the flag is cleared first, and the same loading and
            // scene-open checks suppress the notice.
            host.InSanctuary = false;
            DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
            if (dlgLoading != null && dlgLoading.IsShow())
            {
                return 2;
            }
            DlgSceneOpen dlgOpen = UEGlobal.GetUIMan().GetDialog<DlgSceneOpen>();
            if (dlgOpen != null && dlgOpen.IsShow())
            {
                return 2;
            }
            if (host.Level >= 30)
            {
                // With free PVP on, the free-PVP text replaces the leave-sanctuary text.
                if (host.InFreePVP)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("IN_PVP_MODEL_FREE"), DlgTipMan.MessageType.ERROR);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOST_OUT_SANCTUARY"), DlgTipMan.MessageType.ERROR);
                }

            }
        }
        return 0;
    }
	
	//角色点数
    public static int On_GSCmd_VITAL_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CVitalInfo cmd = gsCmd as UEGSS2CVitalInfo;
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            // Returns 1 and leaves vital unchanged when there is no treasure manager.
            return 1;
        }
        if (cmd.reason == (byte)VITAL_REASON.REASON_REMOVE_FATIGUE)
        {
            // The fatigue tip shows the vital spent, which is the stored value minus the new one.
            // For example, 120 stored and 100 received shows 20.
            string tip = string.Format(UEGlobal.GetString("CLEAR_FATIGUE_SUCCESS"), hostTreasure.CurVital - cmd.vital);
            UEGlobal.ShowNotify(tip, DlgTipMan.MessageType.ERROR);
            UEGlobal.AddChatMessage(tip, UENetDef.ChatChannel.SYSTEM, -1, null);
        }
        if (cmd.reason == (byte)VITAL_REASON.REASON_FURNITURE)
        {
            //浦首家园玩耍提示，加入精力
            string tip = string.Format(UEGlobal.GetString("HOME_INTERACTION_GET_VITAL"), cmd.vital - hostTreasure.CurVital);
            UEGlobal.ShowNotify(tip, DlgTipMan.MessageType.ERROR);
            UEGlobal.AddChatMessage(tip, UENetDef.ChatChannel.SYSTEM, -1, null);
            DlgFurnitureExit fedlg = UEGlobal.GetUIMan().OpenDialog<DlgFurnitureExit>(false);
            if (fedlg != null)
            {
                fedlg.PlayAddVitalAction();
            }

        }
        // The stored vital and today's purchase count are replaced only after both tips have used
        // the old value.
        hostTreasure.CurVital = cmd.vital;
        hostTreasure.VitalBuyTimes = cmd.times_today;
        DlgStrengthPoint dlg = UEGlobal.GetUIMan().GetDialog<DlgStrengthPoint>();
        if (dlg != null && dlg.IsShow())
        {
            // The strength point dialog gets the raw values, the delta and the reason, but only
            // while it is shown.
            dlg.SetVital(cmd.vital, cmd.times_today, cmd.delta, cmd.reason);
        }
        DlgDungeon dlgDungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
        if (dlgDungeon != null)
        {
            // The dungeon label is rebuilt from the treasure manager after the new vital has been
            // stored.
            dlgDungeon._vitalLabel.text = UEGlobal.GetHostTreasure().GetVitalStr(false);
        }
        DlgMidas dlgMidas = UEGlobal.GetUIMan().GetDialog<DlgMidas>();
        if (dlgMidas != null)
        {
            dlgMidas.DisplayVital();
        }
        return 0;
    }

	//主角绑定点数
    public static int On_GSCmd_HOST_BIND_CASH(UEGSCmd gsCmd)
    {
        UEGSS2CHostBindCash cmd = gsCmd as UEGSS2CHostBindCash;
        // Both bind-cash commands end in the same update, each passing its own amount field.
        return _HOST_BIND_CASH(cmd.amount);
    }
	//获取玩家绑定游戏币
    public static int On_GSCmd_GET_OWN_BIND_CASH(UEGSCmd gsCmd)
    {
        UEGSS2CGetOwnbindCash cmd = gsCmd as UEGSS2CGetOwnbindCash;
        return _HOST_BIND_CASH(cmd.bind_cash);
    }

    /// <summary>
    /// Stores the new bind cash and shows a gain tip. The difference is taken only when the stored
    /// value is 0 or more; a negative stored value leaves offset 0, so no tip. For example, 100
    /// stored and 150 received shows 50, and 150 then 100 shows nothing.
    /// </summary>
    private static int _HOST_BIND_CASH(int bindCash)
    {
        long offset = 0;
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            // Returns 2 without storing when no treasure manager exists.
            return 2;
        }

        if (hostTreasure.BindCash >= 0)
        {
            offset = bindCash - hostTreasure.BindCash;
        }
        hostTreasure.BindCash = bindCash;

        if (offset > 0)
        {
            DlgTipMan dialog = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
            if (dialog != null)
            {
                dialog.ShowBindCashTip(offset);
            }
        }
        return 0;
    }
	
	//主角游戏币
    public static int On_GSCmd_HOST_CASH(UEGSCmd gsCmd)
    {
        UEGSS2CHostCash cmd = gsCmd as UEGSS2CHostCash;
        long offset = 0;
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            return 2;
        }

        // Same rule as bind cash: a difference only from a non-negative stored value, and a tip
        // only for increases.
        if (hostTreasure.Cash >= 0)
        {
            offset = cmd.amount - hostTreasure.Cash;
        }
        hostTreasure.Cash = cmd.amount;

        if (offset > 0)
        {
            DlgTipMan dialog = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
            if (dialog != null)
            {
                dialog.ShowCashTip(offset);
            }
        }
        return 0;
    }
	
	//玩家账号声望信息
    public static int On_GSCmd_PLAYER_ACCOUNT_REPUTATION(UEGSCmd gsCmd)
    {
        UEGSS2CAccountReputation account = (gsCmd as UEGSS2CAccountReputation);

        return 0;
    }
	
	//玩家账号声望值变化
    public static int On_GSCmd_PLAYER_CHANGE_ACCOUNT_REPUTATION(UEGSCmd gsCmd)
    {
        UEGSS2CAccountReputationChange account = (gsCmd as UEGSS2CAccountReputationChange);
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // Account reputation changes are written into the same host.Reputation array that role
            // reputation uses, without the tip logic of the role handler.
            host.Reputation[account.index] = account.new_reputation;
        }
        return 0;
    }

	//设置pk
    public static int On_GSCmd_PLAYER_SET_FORCE_ATTACK_RE(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerSetForceAttackRe cmd = (gsCmd as UEGSS2CPlayerSetForceAttackRe);
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // The PK mask is set on the host first, then the host info dialog redraws its PVP mode
            // if it is shown.
            host.SetPkMask(cmd.froce_attack);
        }
        DlgHostInfo hostDlg = UEGlobal.GetUIMan().GetDialog<DlgHostInfo>();
        if (hostDlg != null && hostDlg.IsShow())
        {
            hostDlg.RefreshPVPModel();
        }
        return 0;
    }

	//死亡次数
    public static int On_GSCmd_Host_Resurrect_Info(UEGSCmd gsCmd)
    {
        UEGSS2CHostResurrectInfo cmd = gsCmd as UEGSS2CHostResurrectInfo;
        // OpenDialog makes the revive dialog receive the counts and delays even if it was not open
        // before.
        DlgRevive dlg = UEGlobal.GetUIMan().OpenDialog<DlgRevive>(false);
        if (dlg != null)
        {
            dlg.SetTimes(cmd.dead_count, cmd.resurrect_delay, cmd.instance_reborn_times);
        }
        return 0;
    }

	
	//更新挑战次数
    public static int On_GSCmd_HOST_OFFLINE_ARENA_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CPvpLadderChallengeData cmd = gsCmd as UEGSS2CPvpLadderChallengeData;
        DlgArenaOffLine dlg = UEGlobal.GetUIMan().GetDialog<DlgArenaOffLine>();
        if (dlg != null)
        {
            // Challenge counts reach the offline arena dialog only when it exists; nothing else
            // stores them here.
            dlg.RefreshChallengeTimes(cmd.challenge_avaible, cmd.charge_count, cmd.challenge_count);
        }
        return 0;
    }
	
    public static int On_GSCmd_HOST_OFFLINE_ARENA_OPEN(UEGSCmd gsCmd)
    {
        UEGSS2CPvpladderCombatOpen cmd = gsCmd as UEGSS2CPvpladderCombatOpen;
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null)
        {
            // open_duration becomes the dungeon countdown, and the arena start dialog is then
            // closed if it exists.
            dungeon.CountDownTime = (uint)cmd.open_duration;
        }
        DlgArenaStart dlg = UEGlobal.GetUIMan().GetDialog<DlgArenaStart>();
        if (dlg != null)
        {
            dlg.Close();
        }
        return 0;
    }

	//进入关闭free pvp模式
    public static int On_GSCmd_Enable_Free_Pvp_Model(UEGSCmd gsCmd)
    {
        UEGSS2CENABLE_FREE_PVP_MODE cmd = gsCmd as UEGSS2CENABLE_FREE_PVP_MODE;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // Free PVP mode is a flag on the host; the leave-sanctuary notice reads it.
            host.InFreePVP = cmd.isFreePvp;
        }
        return 0;
    }

    public static int On_GSCmd_INSTANCE_EVA_TIMEOUT(UEGSCmd gsCmd)
    {
        DlgInstanceTime dlg = UEGlobal.GetUIMan().GetDialog<DlgInstanceTime>();
        if (dlg != null)
        {
            // This command carries no data used here; it only speeds up the timeout in the
            // instance time dialog.
            dlg.FastTimeout();
        }
        return 0;
    }

    public static int On_GSCmd_FAST_SHOPPING_RE(UEGSCmd gsCmd)
    {
        DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().GetDialog<DlgGeneralItemBuy>();
        if (dlg != null)
        {
            // Only the general buy dialog is told the purchase succeeded; no other state is
            // touched here.
            dlg.BuySucceed();
        }
        return 0;
    }
	
	//卖给npc
    public static int On_GSCmd_ITEM_TO_MONEY(UEGSCmd gsCmd)
    {
        UEGSS2CItemToMoney cmd = gsCmd as UEGSS2CItemToMoney;
        if (cmd != null)
        {
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            if (treasure != null)
            {
                // The treasure manager settles the money first; the sale notice below is shown
                // even without a treasure manager.
                treasure.MoneyDeal(cmd.money); 
            }

            //tip
            string tip = string.Format(UEGlobal.GetString("ITEM_HOVER_SELL_RESULT"), UEDataUtil.GetItemName(cmd.tid), cmd.count, cmd.money);
            UEGlobal.ShowNotify(tip, DlgTipMan.MessageType.SUCCES);
        }

        return 0;
    }
	
	//返回翅膀信息
    public static int On_GSCmd_WING_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CWingInfo cmd = (UEGSS2CWingInfo)gsCmd;
        UEHostUser host_user = UEGlobal.GetHostUser();
        UEHostPlayer host_player = UEGlobal.GetHostPlayer();
        if (host_user != null && host_player != null)
        {
            // The wing id goes to the host model while keeping its current ChangedShapeConf; then
            // the wing manager stores the full info.
            host_player.SetWing((uint)cmd.wingID, host_player.ChangedShapeConf);
            host_user.HostWing.SetWingInfo(cmd);
        }
        return 0;
    }
	
	//返回翅膀升级信息
    public static int On_GSCmd_WING_TRAIN_RE(UEGSCmd gsCmd)
    {
        UEGSS2CWingTrain_Re cmd = (UEGSS2CWingTrain_Re)gsCmd;
        UEHostUser host_user = UEGlobal.GetHostUser();
        if (host_user != null)
        {
            host_user.HostWing.SetUpgradeInfo(cmd);
        }
        return 0;
    }
	
	//翅膀升阶
    public static int On_GSCmd_WING_UPGRADE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CWingUpgrade_Re cmd = (UEGSS2CWingUpgrade_Re)gsCmd;
        UEHostUser host_user = UEGlobal.GetHostUser();
        if (host_user != null)
        {
            host_user.HostWing.SetBreakInfo(cmd);
        }
        return 0;
    }
	
	//返回玩家拥有翅膀信息
    public static int On_GSCmd_PLAYER_WING(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerWing cmd = (UEGSS2CPlayerWing)gsCmd;
        UEPlayer player = UEGlobal.GetPlayer(cmd.tid);
        if (player != null)
        {
            // Any player's wing is applied the same way. Both wing dialogs refresh their left
            // lists for every such player, not only the host.
            player.SetWing((uint)cmd.wingID, player.ChangedShapeConf);
            DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
            if (dlg != null)
            {
                dlg.UpdateLeftScroll();
            }
            DlgWingRefinement wingDlg = UEGlobal.GetUIMan().GetDialog<DlgWingRefinement>();
            if (wingDlg != null)
            {
                wingDlg.UpdateLeftScroll();
            }
        }
        return 0;
    }
    //翅膀限时激活
    public static int On_GSCmd_WING_TIME_LIMIT_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CWing_Time_Limit_Active cmd = (UEGSS2CWing_Time_Limit_Active)gsCmd;
        UEHostUser host_user = UEGlobal.GetHostUser();
        UEHostPlayer host_player = UEGlobal.GetHostPlayer();
        if (host_user != null && host_player != null)
        {
            // Like the mount version, this needs both the host user and the host player before
            // storing the time-limited info.
            host_user.HostWing.SetWingTimeLimitActiveInfo(cmd);
        }
        return 0;
    }
    //翅膀器灵结果
    public static int On_GsCmd_WINGQUENCH_RE(UEGSCmd gsCmd)
    {
        UEGSS2CWingQuenchRe cmd = gsCmd as UEGSS2CWingQuenchRe;
        if (cmd != null)
        {
            //不成功发强化失败消息
            if (cmd.success == 2)
            {
                UEHostWing hostWing = UEGlobal.GetHostUser().HostWing;
                if (hostWing != null)
                {
                    hostWing.SetUnSavedQuenchingResult(cmd);
                }
            }
            else
            {
                DlgWingRefinement dlg = UIManager.Instance.GetDialog<DlgWingRefinement>();
                if (dlg != null)
                {
                    dlg.OnWingQuenchReCmd(cmd);
                }
            }
        }
        return 0;
    }


    public static int On_GsCmd_WINGQUENCH_RESULT_CONFIRM_RE(UEGSCmd gsCmd)
    {
        UEGSS2CWingQuenchResultConfirmRe cmd = gsCmd as UEGSS2CWingQuenchResultConfirmRe;
        if (cmd != null)
        {
            DlgWingRefinement dlg = UIManager.Instance.GetDialog<DlgWingRefinement>();
            if (dlg != null)
            {
                dlg.OnWingQuenchResultConfirmCmd(cmd);
            }
        }

        return 0;
    }
	
	//黑户每日刷新
    private static int On_GSCmd_LONG_COOLDONW_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CLongCoolDown cmd = gsCmd as UEGSS2CLongCoolDown;
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan != null)
        {
            // The long-cooldown data is stored first, so the exchange dialog's Refresh(true) sees
            // it.
            coolTimeMan.MsgLongCoolDownData(cmd);
        }
        DlgExchangeRandom dlg = UEGlobal.GetUIMan().GetDialog<DlgExchangeRandom>();
        if (dlg != null)
        {
            dlg.Refresh(true);
        }
        return 0;
    }
	
	//维护限时数据
    private static int On_GSCmd_SET_LONG_COOLDOWN(UEGSCmd gsCmd)
    {
        UEGSS2CSetLongCoolDown cmd = gsCmd as UEGSS2CSetLongCoolDown;
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan != null)
        {
            // After the single long cooldown is set, both exchange dialogs refresh if they exist.
            coolTimeMan.SetLongCoolDown(cmd);
        }
        DlgExchange dlg = UEGlobal.GetUIMan().GetDialog<DlgExchange>();
        if (dlg != null)
        {
            dlg.Refresh();
        }
        DlgExchangeRandom dlgRandom = UEGlobal.GetUIMan().GetDialog<DlgExchangeRandom>();
        if (dlgRandom != null)
        {
            dlgRandom.Refresh(true);
        }
        return 0;
    }
	
	//返回主角疲劳
    private static int On_GSCmd_FATIGUE_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CFatigueInfo cmd = gsCmd as UEGSS2CFatigueInfo;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            // Returns 2 without storing fatigue when there is no host player.
            return 2;
        }
        host.Fatigue = cmd.fatigue;
        host.FatigueClearTimes = cmd.clear_times;
        
        UERobot robot = UEGlobal.GetRobot();
        // Automatic fatigue clearing needs a running robot, the autoFatigueClear setting on, and a
        // fatigue level of 2 or more. Missing config tables end the handler with 0.
        if (robot != null && UEGlobal.GetConfig().GameSet.autoFatigueClear && robot.IsRunning()
           && UEPlayerUtil.GetFatigueLevel(host.Fatigue) >= 2)
        {
           VIP_CONFIG vipConf = UEDataUtil.GetVipConfig();
           FATIGUE_CONFIG fatigueConf = UEDataUtil.GetFatigueConfig();
           if (vipConf == null || fatigueConf == null)
               return 0;
           
           // Without VIP info the level counts as 0. Clearing then also needs VIP 6 or above and
           // fewer clears today than that level's max_fatigue_clear_times.
           int vip = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;
           if (vip >= 6 && host.FatigueClearTimes < vipConf.level_conf[vip].max_fatigue_clear_times)
           {
               // The cost is indexed by the clears already used. With FatigueClearTimes 1, the
               // cost is clear_times_cost_vital[1], and the clear is sent only when CurVital is
               // strictly greater.
               int vital = fatigueConf.clear_times_cost_vital[host.FatigueClearTimes];
               UEHostTreasure treasure = UEGlobal.GetHostTreasure();
               if (treasure == null)
                   return 0;
               
               if (treasure.CurVital > vital)
               {
                   UEC2SCmd.CmdClearFatigue();
               }
           }
        }

        return 0;
    }
	
	//徽章镶嵌、摘除结果
    private static int On_GSCmd_INLAY_GEM_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CGemInlayResult cmd = gsCmd as UEGSS2CGemInlayResult;
        // A nonzero result shows the mapped server error and returns 0 without updating the
        // dialog. The other gem and refine handlers below use the same rule.
        if (cmd.result != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        DlgGemInlay dlg = UEGlobal.GetUIMan().GetDialog<DlgGemInlay>();
        if (dlg != null)
        {
            // The inlay dialog gets the item index, gem index and slot from the command.
            dlg.InlayResult(cmd.index, cmd.gem_Index, cmd.slot);
        }
        return 0;
    }

    private static int On_GSCmd_REMOVE_GEM_REUSLT(UEGSCmd gsCmd)
    {
        UEGSS2CGemRemoveResult cmd = gsCmd as UEGSS2CGemRemoveResult;
        if (cmd.result != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        DlgGemInlay dlg = UEGlobal.GetUIMan().GetDialog<DlgGemInlay>();
        if (dlg != null)
        {
            // Removal passes the item index, the slot and the pack slot that received the gem.
            dlg.UnlayResult(cmd.index, cmd.slot, cmd.packSlot);
        }
        return 0;
    }

	//镶嵌孔位强化结果
    private static int On_GSCmd_COMPOSE_GEM_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CGemComposeResult cmd = gsCmd as UEGSS2CGemComposeResult;
        if (cmd.result != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        DlgGemCompose dlg = UEGlobal.GetUIMan().GetDialog<DlgGemCompose>();
        if (dlg != null)
        {
            dlg.ComposeResult();
        }
        return 0;
    }

    private static int On_GSCmd_REFINE_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CRefineResult cmd = gsCmd as UEGSS2CRefineResult;
        if (cmd.result != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        DlgGemSlotRefine dlg = UEGlobal.GetUIMan().GetDialog<DlgGemSlotRefine>();
        // A successful refine reaches both the gem slot dialog and the equip polish dialog, each
        // only while it is shown.
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefineResult(cmd);
        }
        DlgEquipPolish polishDlg = UEGlobal.GetUIMan().GetDialog<DlgEquipPolish>();
        if (polishDlg != null && polishDlg.IsShow())
        {
            polishDlg.RefineResult(cmd);
        }
        return 0;
    }

	//被医生治疗
    private static int On_GSCmd_Player_Be_Healed(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerBeHealed cmd = gsCmd as UEGSS2CPlayerBeHealed;
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            // The healer id and amount go to the host player's Healed.
            player.Healed(cmd.healer, cmd.heal_life);
        }
        return 0;
    }

	//已经给别人加血了
    private static int On_GSCmd_Notify_Healer(UEGSCmd gsCmd)
    {
        UEGSS2CNotifyHealer cmd = gsCmd as UEGSS2CNotifyHealer;
        UEElsePlayer healed = UEGlobal.GetElsePlayer(cmd.who);
        long idHost = UEGlobal.GetHostPlayerID();
        if (healed != null)
        {
            // This mirrors the host-heal path: the other player records the host as the healer.
            healed.Healed(idHost, cmd.heal_life);
        }
        return 0;
    }
	
	//删除map上的指定id的对象
    private static int On_GSCmd_Object_Is_Invalid(UEGSCmd gsCmd)
    {
        UEGSS2CObjectIsInvalid cmd = gsCmd as UEGSS2CObjectIsInvalid;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // Only the host's current target is affected. When the invalid object is selected, the
        // selection is cleared; other ids are ignored.
        if (host != null && host.GetSelTarget() == cmd.target)
        {
            host.UNSelectTarget();
        }
        return 0;
    }

	//某张地图某个场景变量值变化
    private static int On_GSCmd_Scene_Var_Update(UEGSCmd gsCmd)
    {
        UEGSS2CSceneVarUpdate cmd = gsCmd as UEGSS2CSceneVarUpdate;
        if (cmd != null)
        {
            UEWorld world = UEGlobal.GetCurWorld();
            if (world != null)
            {
                // bUpdate turns true for any key not stored yet or any value that differs. For
                // example, stored {1:5} and incoming {1:5, 2:0} adds key 2 and sets it, while
                // {1:5} alone changes nothing.
                bool bUpdate = false;
                int lastValue = 0;
                Dictionary<int, int>.Enumerator enumerator = cmd.data.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, int> kvp = enumerator.Current;
                    // lastValue ends as the value of whichever pair the enumerator yields last,
                    // whether or not that pair changed anything.
                    lastValue = kvp.Value;
                    if (world.sceneVarInfo.ContainsKey(kvp.Key))
                    {
                        if (world.sceneVarInfo[kvp.Key] != kvp.Value)
                        {
                            bUpdate = true;
                            world.sceneVarInfo[kvp.Key] = kvp.Value;
                        }
                    }
                    else
                    {
                        bUpdate = true;
                        world.sceneVarInfo.Add(kvp.Key, kvp.Value);
                    }
                }
                // The task, chaos war and camp dialogs refresh only when at least one scene
                // variable changed.
                if (bUpdate)
                {
                    DlgMainTask dlgMainTask = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
                    if (dlgMainTask != null)
                    {
                        dlgMainTask.RefreshSceneVarData();
                    }

                    //通知本地九条尾的修改
                    if (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR && UEGlobal.GetChaorsWarMan()!=null)
                    {
                        // the last pair's value: past the end the enumerator's Current is reset
                        UEGlobal.GetChaorsWarMan().SetSaveArean(lastValue);
                    }

                    //势力值鲜花榜
                    DlgCampSituation dlgCampSituation = UEGlobal.GetUIMan().GetDialog<DlgCampSituation>();
                    if (dlgCampSituation != null)
                    {
                        dlgCampSituation.RefreshSceneVarData();
                    }
                }
            }
        }
        return 0;
    }

	//收到的鲜花数
    private static int On_GSCmd_Receive_Flowers(UEGSCmd gsCmd)
    {
        UEGSS2CReceiveFlowers cmd = gsCmd as UEGSS2CReceiveFlowers;
        if (cmd != null)
        {
            if (UEGlobal.GetHostPlayer() != null)
            {
                // The total is stored on the host, while the dialogs below show the amount just
                // received and the sender.
                UEGlobal.GetHostPlayer().Flowers = (uint)cmd.total_flowers;
            }
            // OpenDialog opens the flower dialog even if it was closed, then sets the data, shows
            // the tip and plays an effect scaled by the count.
            DlgFlowerReceive flowerReceiveDlg = UEGlobal.GetUIMan().OpenDialog<DlgFlowerReceive>(false);
            if (flowerReceiveDlg != null)
            {
                flowerReceiveDlg.SetData(cmd.recv_flowers, cmd.sender_name);
                flowerReceiveDlg.ShowTip(true);
                //鲜花动画
                flowerReceiveDlg.PlayEffect(cmd.recv_flowers);
            }
            DlgTipMan tipManDlg = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
            if (tipManDlg != null)
            {
                tipManDlg.ShowFlowerTip(string.Format(UEGlobal.GetString("SEND_FLOWER_RECEIVE_SUCCESS"), cmd.sender_name, cmd.recv_flowers));
            }
        }

        return 0;
    }

	//返回主角经验补偿
    private static int On_GSCmd_Compensate_Exp_Info(UEGSCmd gsCmd)
    {
        UEGSS2CCompensateExpInfo cmd = gsCmd as UEGSS2CCompensateExpInfo;
        if (cmd != null)
        {
            UEExpCompensationMan man = UEGlobal.GetExpCompensation();
            if (man != null)
            {
                // The compensation data goes to its manager, which is skipped when missing.
                man.ExpCompensationComming(cmd);
            }
        }

        return 0;
    }

	//返回备选血脉
    private static int On_GSCmd_Spare_Blood_Skills(UEGSCmd gsCmd)
    {
        UEGSS2CSpareBloodSkills cmd = gsCmd as UEGSS2CSpareBloodSkills;
        if (cmd != null)
        {
            UESkillBloodMan bloodMan = UEGlobal.GetSkillBloodMan();
            if (bloodMan != null)
            {
                // Spare skills are stored before the blood dialog refreshes, so UpdateShow sees
                // them.
                bloodMan.InitSpareSkill(cmd.data);
            }
            DlgSkillBlood dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillBlood>();
            if (dlg != null)
            {
                dlg.UpdateShow();
            }
        }

        return 0;
    }
	
	//领取联盟技能书
    private static int On_GsCmd_GAIN_LEAGUE_SKILL_ITEM_RE(UEGSCmd gsCmd)
    {
        UEGSS2CGainLeagueSkillItemRe cmd = gsCmd as UEGSS2CGainLeagueSkillItemRe;
        if (cmd != null)
        {
            // Only a failure is acted on, by reporting the server error; a success changes nothing
            // here.
            if (cmd.res != 0)
            {
                UEGlobal.NotifyGSError((GS_ERROR)cmd.res);
                return 0;
            }
        }

        return 0;
    }
	
	//联盟俸禄相关数据更新
    private static int On_GsCmd_GET_LEAGUE_SKILL_ITEM_INFO_RE(UEGSCmd gsCmd)
    {
        UEGSS2CGetLeagueSkillItemInfoRe cmd = gsCmd as UEGSS2CGetLeagueSkillItemInfoRe;
        if (cmd != null && UEGlobal.GetSkillLeagueMan() != null)
        {
            // res 0 sets HasGetLeagueAward to false and any other value sets it to true. Both
            // castes and the day's league id are stored before the welfare dialog refreshes.
            UEGlobal.GetSkillLeagueMan().HasGetLeagueAward = cmd.res == 0 ? false : true;
            UEGlobal.GetSkillLeagueMan().GetAwardLeagueCaste = (LEAGUE_CASTES)cmd.caste;
            UEGlobal.GetSkillLeagueMan().GetCurDayLeagueCaste = (LEAGUE_CASTES)cmd.caste_cur_day;
            UEGlobal.GetSkillLeagueMan().GetCurDayLeagueId = (int)cmd.league_cur_day;

            DlgLeagueWelfare dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueWelfare>();
            if (dlg != null)
            {
                dlg.Refresh();
            }
        }

        return 0;
    }

    //返回“托管挂机”结果
    private static int On_GsCmd_OFFLINE_ROBOT_RE(UEGSCmd gsCmd)
    {
        UEGSS2COfflineRobot cmd = gsCmd as UEGSS2COfflineRobot;
        if (cmd != null)
        {
            // A nonzero retcode shows the error and keeps the session. A zero retcode performs a
            // full logout.
            if (cmd.retcode != 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((GS_ERROR)cmd.retcode), DlgTipMan.MessageType.ERROR);
                return 0;
            }
            UEGlobal.LogOut(UENetDef.LOGOUT_TYPE.LOGOUT_FULL, true);
        }

        return 0;
    }
    //玩家兑换信息
    private static int On_GsCmd_EXCHANGE_LIMIT_INFO(UEGSCmd gsCmd)
    {
        UEGSS2CExchangeLimitItemInfo cmd = gsCmd as UEGSS2CExchangeLimitItemInfo;
        UEHostUser user = UEGlobal.GetHostUser();
        if (cmd != null && user !=  null && user.ExchangeLimitMan != null)
        {
            // Daily exchange limits are forwarded only when the user and its exchange limit
            // manager both exist.
            user.ExchangeLimitMan.On_GSCmd_Daily_Exchange_Limit_DATA(cmd);
        }
        return 0;
    }
    private static int On_GsCmd_MountEquipSlotCultivate_RE(UEGSCmd gsCmd)
    {
        UEGSS2CMountEquipSlotCultivateRe cmd = gsCmd as UEGSS2CMountEquipSlotCultivateRe;
        UEHostMount mountMan = UEGlobal.GetHostMount();
        if (cmd != null && mountMan != null)
        {
            // The mount manager builds the slot upgrade result from the command, and the seal
            // upgrade dialog gets that result along with the command.
            DlgMountSealUpgrade.SlotUpgradeResult result = mountMan.OnMsgMountSlotUpgrade(cmd);
            DlgMountSealUpgrade dlg = UIManager.Instance.GetDialog<DlgMountSealUpgrade>();
            if (dlg != null)
            {
                dlg.OnSlotUpgradeMsg(result, cmd, true);
            }
        }
        return 0;
    }

    public static void RegistGSCmdHost(UEGSCmdHandler handler)
    {
        // A null handler returns at once, leaving every command unregistered.
        if (handler == null)
            return;

        // Each entry maps a command id cast to int to one handler above. Every On_ handler in this
        // class is registered here, including the private ones, which can be reached only through
        // this table.
        handler.RegisterCmdHandler((int)gss2c.NOTIFY_HOST_POS, On_GSCmd_NOTIFY_HOST_POS);
        handler.RegisterCmdHandler((int)gss2c.NOTIFY_HOST_STOP_ATTACK, On_GSCmd_NOTIFY_HOST_STOP_ATTACK);
        handler.RegisterCmdHandler((int)gss2c.NOTIFY_HOST_DIED, On_GSCmd_NOTIFY_HOST_DIED);
        // The receive-exp handler is registered under the literal id 31, not a gss2c member.
        handler.RegisterCmdHandler(31, On_GSCmd_RECEIVE_EXP);
        handler.RegisterCmdHandler((int)gss2c.GSS2C_CMD_UNSELECT, On_GSCmd_UNSELECT);
        handler.RegisterCmdHandler((int)gss2c.SELECT_TARGET, On_GSCmd_SELECT_TARGET);
        handler.RegisterCmdHandler((int)gss2c.OWN_EXT_PROP, On_GSCmd_Own_Ext_Prop);
        handler.RegisterCmdHandler((int)gss2c.HOST_SKILL_DATA, On_GSCmd_Host_Skill_Data);
        handler.RegisterCmdHandler((int)gss2c.HOST_LEARN_SKILL, On_GSCmd_Host_Learn_Skill);
        handler.RegisterCmdHandler((int)gss2c.GSS2C_CMD_STOP_SKILL, On_GSCmd_Stop_Skill);
        handler.RegisterCmdHandler((int)gss2c.COOLDOWN_DATA, On_GSCmd_CoolDown_Data);
        handler.RegisterCmdHandler((int)gss2c.SET_COOLDOWN, On_GSCmd_Set_CoolDown);
        handler.RegisterCmdHandler((int)gss2c.NOTIFY_HOST_SEAL, On_GSCmd_Notify_Seal);
        handler.RegisterCmdHandler((int)gss2c.HOST_DISPEL_SEAL, On_GSCmd_Dispel_Seal);
        handler.RegisterCmdHandler((int)gss2c.UPDATE_SELF_SPEED, On_GSCmd_Update_Self_Speed);
        handler.RegisterCmdHandler((int)gss2c.PLAYER_QTE_NOTIFY, On_GSCmd_PLAYER_QTE_NOTIFY);
        handler.RegisterCmdHandler((int)gss2c.PLAYER_SKIN_DATA, On_GSCmd_Player_Skin_Data);
        handler.RegisterCmdHandler((int)gss2c.PLAYER_UNLOCK_SKIN, On_GSCmd_Player_Unlock_Skin);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_INFO, On_GSCmd_Mount_Info);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_UPGRADE, On_GSCmd_Mount_Upgrade);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_BREAK, On_GSCmd_Mount_Break);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_RIDE, On_GSCmd_Mount_Ride);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_RIDE_INVITE, On_GSCmd_Mount_Ride_Invite);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_RIDE_INVITEREPLY, On_GSCmd_Mount_Ride_Ride_InviteReply);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_RIDE_JOIN, On_GSCmd_Mount_Ride_Join);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_RIDE_APPLY, On_GSCmd_Mount_Ride_Apply);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_RIDE_APPLYREPLY, On_GSCmd_Mount_Ride_Ride_ApplyReply);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_RIDE_CANCLE, On_GSCmd_Mount_Ride_Cancle);

        handler.RegisterCmdHandler((int)gss2c.MOUNT_TIME_LIMIT_ACTIVE, On_GSCmd_Mount_Time_Limit_Active);

        handler.RegisterCmdHandler((int)gss2c.MOUNT_UNLOCK, On_GsCmd_Mount_Unlock);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_EQUIP, On_GsCmd_Mount_Equip);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_UNLOAD_EQUIP, On_GsCmd_Mount_Unload_Equip);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_EQUIP_INFO, On_GsCmd_Mount_Equip_Info);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_EQUIP_EMPOWER_RESULT, On_GsCmd_Mount_Equip_Empower_Re);
        handler.RegisterCmdHandler((int)gss2c.MOUNT_EQUIP_UPGRADE_RESULT, On_GsCmd_Mount_Equip_Upgrade_Re);

        handler.RegisterCmdHandler((int)gss2c.PLAYER_REPUTATION, On_GSCmd_Player_Reputation);
        handler.RegisterCmdHandler((int)gss2c.PLAYER_CHANGE_REPUTATION, On_GSCmd_Player_Reputation_Change);
        handler.RegisterCmdHandler((int)gss2c.HOST_ENTER_SANCTUARY, On_GSCmd_HOST_ENTER_SANCTUARY);
        handler.RegisterCmdHandler((int)gss2c.HOST_LEAVE_SANCTUARY, On_GSCmd_HOST_LEAVE_SANCTUARY);
        handler.RegisterCmdHandler((int)gss2c.VITAL_INFO, On_GSCmd_VITAL_INFO);
        handler.RegisterCmdHandler((int)gss2c.HOST_BIND_CASH, On_GSCmd_HOST_BIND_CASH);
        handler.RegisterCmdHandler((int)gss2c.GET_OWN_BIND_CASH, On_GSCmd_GET_OWN_BIND_CASH);
        handler.RegisterCmdHandler((int)gss2c.HOST_CASH, On_GSCmd_HOST_CASH);
        handler.RegisterCmdHandler((int)gss2c.PLAYER_ACCOUNT_REPUTATION, On_GSCmd_PLAYER_ACCOUNT_REPUTATION);
        handler.RegisterCmdHandler((int)gss2c.PLAYER_CHANGE_ACCOUNT_REPUTATION, On_GSCmd_PLAYER_CHANGE_ACCOUNT_REPUTATION);
        handler.RegisterCmdHandler((int)gss2c.PLAYER_SET_FORCE_ATTACK_RE, On_GSCmd_PLAYER_SET_FORCE_ATTACK_RE);
        handler.RegisterCmdHandler((int)gss2c.HOST_RESURRECT_INFO, On_GSCmd_Host_Resurrect_Info);
        handler.RegisterCmdHandler((int)gss2c.HOST_OFFLINE_ARENA_INFO, On_GSCmd_HOST_OFFLINE_ARENA_INFO);
        handler.RegisterCmdHandler((int)gss2c.HOST_OFFLINE_ARENA_OPEN, On_GSCmd_HOST_OFFLINE_ARENA_OPEN);
        handler.RegisterCmdHandler((int)gss2c.ENABLE_FREE_PVP_MODE, On_GSCmd_Enable_Free_Pvp_Model);
        handler.RegisterCmdHandler((int)gss2c.INSTANCE_EVA_TIMEOUT, On_GSCmd_INSTANCE_EVA_TIMEOUT);
        handler.RegisterCmdHandler((int)gss2c.FAST_SHOPPING_RE, On_GSCmd_FAST_SHOPPING_RE);
        handler.RegisterCmdHandler((int)gss2c.ITEM_TO_MONEY, On_GSCmd_ITEM_TO_MONEY);
        handler.RegisterCmdHandler((int)gss2c.WING_INFO, On_GSCmd_WING_INFO);
        handler.RegisterCmdHandler((int)gss2c.WING_TRAIN_RE, On_GSCmd_WING_TRAIN_RE);
        handler.RegisterCmdHandler((int)gss2c.WING_UPGRADE_RE, On_GSCmd_WING_UPGRADE_RE);
        handler.RegisterCmdHandler((int)gss2c.PLAYER_WING, On_GSCmd_PLAYER_WING);
        handler.RegisterCmdHandler((int)gss2c.WING_TIME_LIMIT_INFO, On_GSCmd_WING_TIME_LIMIT_INFO);

        handler.RegisterCmdHandler((int)gss2c.WINGQUENCH_RE, On_GsCmd_WINGQUENCH_RE);
        handler.RegisterCmdHandler((int)gss2c.WINGQUENCH_RESULT_CONFIRM_RE, On_GsCmd_WINGQUENCH_RESULT_CONFIRM_RE);

        handler.RegisterCmdHandler((int)gss2c.LONG_COOLDONW_DATA, On_GSCmd_LONG_COOLDONW_DATA);
        handler.RegisterCmdHandler((int)gss2c.SET_LONG_COOLDOWN, On_GSCmd_SET_LONG_COOLDOWN);
        handler.RegisterCmdHandler((int)gss2c.FATIGUE_INFO, On_GSCmd_FATIGUE_INFO);
        handler.RegisterCmdHandler((int)gss2c.INLAY_GEM_RESULT, On_GSCmd_INLAY_GEM_RESULT);
        handler.RegisterCmdHandler((int)gss2c.REMOVE_GEM_REUSLT, On_GSCmd_REMOVE_GEM_REUSLT);
        handler.RegisterCmdHandler((int)gss2c.COMPOSE_GEM_RESULT, On_GSCmd_COMPOSE_GEM_RESULT);
        handler.RegisterCmdHandler((int)gss2c.REFINE_RESULT, On_GSCmd_REFINE_RESULT);

        handler.RegisterCmdHandler((int)gss2c.PLAYER_BE_HEALED, On_GSCmd_Player_Be_Healed);
        handler.RegisterCmdHandler((int)gss2c.NOTIFY_HEALER, On_GSCmd_Notify_Healer);
        handler.RegisterCmdHandler((int)gss2c.OBJECT_IS_INVALID, On_GSCmd_Object_Is_Invalid);
        handler.RegisterCmdHandler((int)gss2c.SCENE_VAR_DATA, On_GSCmd_Scene_Var_Update);
        handler.RegisterCmdHandler((int)gss2c.RECEIVE_FLOWERS, On_GSCmd_Receive_Flowers);
        handler.RegisterCmdHandler((int)gss2c.COMPENSATE_EXP_INFO, On_GSCmd_Compensate_Exp_Info);
        handler.RegisterCmdHandler((int)gss2c.SPARE_BLOOD_SKILLS, On_GSCmd_Spare_Blood_Skills);
        handler.RegisterCmdHandler((int)gss2c.GAIN_LEAGUE_SKILL_ITEM_RE, On_GsCmd_GAIN_LEAGUE_SKILL_ITEM_RE);
        handler.RegisterCmdHandler((int)gss2c.GET_LEAGUE_SKILL_ITEM_INFO_RE, On_GsCmd_GET_LEAGUE_SKILL_ITEM_INFO_RE);
        handler.RegisterCmdHandler((int)gss2c.OFFLINE_ROBOT_RE, On_GsCmd_OFFLINE_ROBOT_RE);
        handler.RegisterCmdHandler((int)gss2c.EXCHANGE_LIMIT_ITEM_INFO, On_GsCmd_EXCHANGE_LIMIT_INFO);
        // The slot cultivate result is the last entry; a command id not listed here never reaches
        // these handlers.
        handler.RegisterCmdHandler((int)gss2c.MOUNT_EQUIP_SLOT_CULTIVATE_RESULT, On_GsCmd_MountEquipSlotCultivate_RE);
    }
}
