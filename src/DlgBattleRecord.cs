/*
 * Shows the host's own kills, deaths and score, plus each side's progress toward the battlefield's
 * win score, all read from UEBattleMan. Its two buttons open DlgBattleRank for the attacking or
 * the defending faction and then request battle info.
 */
using UnityEngine;

public class DlgBattleRecord : DlgChild
{
    public UILabel KillLable;
    public UILabel DeathLabel;
    public UILabel PointLabel;

    public UISlider AttackProgress;
    public UILabel AttackLabel;
    public UISlider DefenceProgress;
    public UILabel DefenceLabel;

    public UILabel AttackKillLable;
    public UILabel DefenceKillLabel;

    public DlgButton AttackButton;
    public DlgButton DefenceButton;

    public override void OnInit()
    {
        base.OnInit();
        // UpdateInfo runs once here; since it is public, other callers can run it again to refresh
        // the numbers.
        UpdateInfo();

        if (AttackButton != null)
        {
            AttackButton.SetOnClickCallback(AttackClickHandler);
        }

        if (DefenceButton != null)
        {
            DefenceButton.SetOnClickCallback(DefenceClickHandler);
        }
    }

    void AttackClickHandler()
    {
        // The faction is set before the request goes out, so DlgBattleRank.RefreshInfo already
        // filters by the chosen side when data arrives.
        DlgBattleRank dlgBattleRank = UEGlobal.GetUIMan().OpenDialog<DlgBattleRank>(false);

        if (dlgBattleRank != null)
        {
            dlgBattleRank.SetFaction(UEBattleMan.BATTLE_FACTION.ATTACK);
        }

        UEC2SCmd.GetBattleInfo();
    }

    void DefenceClickHandler()
    {
        DlgBattleRank dlgBattleRank = UEGlobal.GetUIMan().OpenDialog<DlgBattleRank>(false);

        if (dlgBattleRank != null)
        {
            dlgBattleRank.SetFaction(UEBattleMan.BATTLE_FACTION.DEFENCE);
        }

        UEC2SCmd.GetBattleInfo();
    }

    public void UpdateInfo()
    {
        UEBattleMan battleMan = UEGlobal.GetBattleMan();

        if (battleMan == null)
        {
            return;
        }

        if (KillLable != null)
        {
            KillLable.text = battleMan.Kill_player_num.ToString ();
        }

        if (DeathLabel != null)
        {
            DeathLabel.text = battleMan.Death_num.ToString();
        }

        if (PointLabel != null)
        {
            PointLabel.text = battleMan.Score.ToString();
        }

        // max stays 0 when no battlefield config is found.
        int max = 0;
        int attacDetPoint = 0;
        int defenceDetPoint = 0;

        BATTLE_FIELD_CONFIG battleFieldConfig = battleMan.GetBattleFieldConfig(UEBattleMan.BATTLE_ID);
        if (battleFieldConfig != null)
        {
            max = battleFieldConfig.win_score;
        }


        // Caps each side at the win score. With max 500 and an attacker score of 620, the label
        // reads 500/500 and the slider is 1.
        attacDetPoint = (battleMan.AttackerScore > max) ? max : battleMan.AttackerScore;
        defenceDetPoint = (battleMan.DefencerScore > max) ? max : battleMan.DefencerScore;

        if (AttackLabel != null)
        {
            AttackLabel.text = attacDetPoint + "/" + max;
        }

        if (AttackProgress != null)
        {
            // If max is 0, the numerator has been capped to 0 or below, so the float division
            // gives NaN or a non-positive infinity instead of throwing.
            AttackProgress.value = (float)attacDetPoint / (float)max;
        }

        if (DefenceLabel != null)
        {
            DefenceLabel.text = defenceDetPoint + "/" + max;
        }

        if (DefenceProgress != null)
        {
            DefenceProgress.value = (float)defenceDetPoint / (float)max;
        }

        if (AttackKillLable != null)
        {
            AttackKillLable.text = battleMan.AttackerKillPlayerNum.ToString();
        }

        if (DefenceKillLabel != null)
        {
            DefenceKillLabel.text = battleMan.DefencerKillPlayerNum.ToString();
        }
    }
}
