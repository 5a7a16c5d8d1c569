using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// Player helpers: profession names and icons, model paths, the host's exp, fatigue and
/// instance, and the move action speed. Profession texts are the strings "PROF_NAME_<prof>",
/// "PROF_CHAR_<prof>" and "PROF_BRANCH_<prof>_<branch>"; sprites are "prof_icon_<prof>",
/// "head_<prof>_<gender>" and "rank_<n>".
/// </summary>
public class UEPlayerUtil
{
    // Run speed (m/s) at which the move actions play at their own speed
    private const float ACT_RUN_SPEED = 5.0f;
    private const float ACT_FIGHT_RUN_SPEED = 4.5f;
    // Fatigue points a fatigue level
    private const int FATIGUE_PER_LEVEL = 100;
    private const int FATIGUE_LEVEL_MAX = 3;
    // Ranks that have their own sprite
    private const int RANK_SPRITE_MAX = 3;
    // Professions that hold a weapon in each hand
    private static readonly int[] DOUBLE_WEAPON_PROFS = { 2 };

    //------------------------------------ profession
    public static string GetProfessionName(int prof)
    {
        return UEGlobal.GetString("PROF_NAME_" + prof);
    }

    public static string GetProfChar(int prof)
    {
        return UEGlobal.GetString("PROF_CHAR_" + prof);
    }

    // Branch 0 is the profession's base; the others count from 1
    public static int GetProfRealBranch(int prof, int branch)
    {
        return branch < 0 ? 0 : branch;
    }

    public static string GetRealBranchName(int prof, int branch)
    {
        return UEGlobal.GetString("PROF_BRANCH_" + prof + "_" + GetProfRealBranch(prof, branch));
    }

    public static string GetProfIcon(int prof)
    {
        return "prof_icon_" + prof;
    }

    public static string GetHeadIcon(int prof, int gender)
    {
        return "head_" + prof + "_" + gender;
    }

    public static string GetHeadIcon(uint prof, uint gender)
    {
        return GetHeadIcon((int)prof, (int)gender);
    }

    public static string GetRankSprite(int rank)
    {
        return (rank >= 1 && rank <= RANK_SPRITE_MAX) ? "rank_" + rank : string.Empty;
    }

    public static bool DoHaveDoubleWeapon(int prof)
    {
        for (int i = 0; i < DOUBLE_WEAPON_PROFS.Length; i++)
        {
            if (DOUBLE_WEAPON_PROFS[i] == prof)
            {
                return true;
            }
        }
        return false;
    }

    // Model of a profession and gender: Model&Player&prof<prof>_<m|f>.mod
    public static string GetPlayerModelPath(int gender, int prof)
    {
        if (prof < 0)
        {
            return string.Empty;
        }
        return "Model&Player&prof" + prof + "_" + (gender == 0 ? "m" : "f") + ".mod";
    }

    // Puts the enhance glow of the setting on the weapon's materials; level 0 takes the weapon
    // effects off
    public static void HandelWeaponEnhanceData(GameObject weapon, int prof, Texture effectTex, Texture distortTex,
        UEWeaponEnhanceConf.WeaponEnhanceSetting setting, int effectLv, ref UEEffect effect, ref UEEffect otherEffect)
    {
        if (weapon == null)
        {
            return;
        }
        Renderer[] renderers = weapon.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                if (materials[j] == null)
                    continue;
                if (materials[j].HasProperty("_EffectTex"))
                    materials[j].SetTexture("_EffectTex", effectLv > 0 ? effectTex : null);
                if (materials[j].HasProperty("_DistortTex"))
                    materials[j].SetTexture("_DistortTex", effectLv > 0 ? distortTex : null);
                if (materials[j].HasProperty("_EffectLv"))
                    materials[j].SetFloat("_EffectLv", effectLv);
            }
        }
        if (effectLv <= 0 || setting == null)
        {
            if (effect != null)
            {
                effect.Destroy();
                effect = null;
            }
            if (!DoHaveDoubleWeapon(prof) && otherEffect != null)
            {
                otherEffect.Destroy();
                otherEffect = null;
            }
        }
    }

    //------------------------------------ moves
    // Play speed of the move action for a move speed: 1 at the run speed the actions were made for
    public static float GetMoveActPlaySpeed(float speed, bool fighting)
    {
        float baseSpeed = fighting ? ACT_FIGHT_RUN_SPEED : ACT_RUN_SPEED;
        return Mathf.Clamp(speed / baseSpeed, 0.5f, 2.0f);
    }

    //------------------------------------ host
    // The host's exp and the exp of its level; returns their ratio
    public static float GetExp(out long curExp, out long exp)
    {
        curExp = 0;
        exp = 0;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null || host.ExtProp == null)
        {
            return 0f;
        }
        curExp = host.ExtProp.exp;
        PLAYER_LEVELEXP_CONFIG conf = UEDataUtil.GetPlayerLevelExpConfig();
        if (conf != null && host.Level >= 0 && host.Level < conf.player_levels.Length)
        {
            exp = conf.player_levels[host.Level].need_exp;
        }
        return exp > 0 ? Mathf.Clamp01((float)curExp / exp) : 0f;
    }

    // 0 to 3, a level each 100 fatigue
    public static int GetFatigueLevel(int fatigue)
    {
        return Mathf.Clamp(fatigue / FATIGUE_PER_LEVEL, 0, FATIGUE_LEVEL_MAX);
    }

    public static string GetLineDesc(int line)
    {
        return line + UEGlobal.GetString("ROLE_LINE");
    }

    public static bool IsHostInInstance()
    {
        UEDungeon dungeon = UEGlobal.GetDungeon();
        return dungeon != null && dungeon.CurTemplID != 0;
    }

    public static bool IsHostInNewbieInstance()
    {
        return IsHostInInstance() && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.NEWBIE;
    }

    // The map instance is the one of the dungeon the host is in
    public static bool IsDungeonInstanceId(int instanceId)
    {
        if (!IsHostInInstance())
        {
            return false;
        }
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(UEGlobal.GetDungeon().CurTemplID);
        return config != null && config.id_instance == instanceId;
    }

    public static bool IsHostInLeagueWarRegion()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (world == null)
        {
            return false;
        }
        List<UEScnDataRegion> regions = world.GetCurInRegions();
        for (int i = 0; i < regions.Count; i++)
        {
            if (regions[i] != null && regions[i].RegionPKType == REGION_PKTYPE.TRADE_UNIONS)
            {
                return true;
            }
        }
        return false;
    }

    // In a league war region a host with a league is told of the region's tasks it can take
    public static void CheckCanReceiveLeagueWarTask()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEWorld world = UEGlobal.GetCurWorld();
        var taskMan = UEGlobal.GetTaskMan();
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (host == null || world == null || taskMan == null || hostTask == null || host.GetLeagueID() == 0)
        {
            return;
        }
        List<UEScnDataRegion> regions = world.GetCurInRegions();
        for (int i = 0; i < regions.Count; i++)
        {
            if (regions[i] == null || regions[i].RegionPKType != REGION_PKTYPE.TRADE_UNIONS)
                continue;
            List<uint> tasks = taskMan.GetRegionRequestTask(regions[i].ID);
            if (tasks == null)
                continue;
            for (int j = 0; j < tasks.Count; j++)
            {
                if (hostTask.CheckCanReceiveTaskMannually(tasks[j], false, true))
                {
                    DlgNewTaskNotify notify = UEGlobal.GetUIMan().OpenDialog<DlgNewTaskNotify>();
                    if (notify != null)
                    {
                        notify.AddNewTask(tasks[j]);
                    }
                }
            }
        }
    }
}
