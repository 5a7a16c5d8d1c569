using System;
using Xunit;

// The skill window (DlgMain -> DlgMainMenu -> DlgSkillMain and its tabs) against the game
// server stand-in: what learning costs comes from src/Resources/Data/skill_learn.txt, the role
// starts as stubs/GameServer/settings.xml says (level 10, Heavy Strike and Toughness at level 1).
public class SkillTests : ClientTest
{
    const int SKILL_BOOK = 31900;

    void OpenSkills()
    {
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_skillButton");
        WaitFor("[DlgSkillActive]");
    }

    [Fact]
    public void ActiveSkillsUnlockAndUpgradeAtTheirCostAndATooHighUnlockLevelIsRefused()
    {
        EnterWorld("skills1", "Hero");
        ServerRole role = ServerRole("skills1");
        long money = role.Money;
        int books = role.CountItem(SKILL_BOOK);
        OpenSkills();

        // Whirlwind (slot 3) unlocks for 100
        Do("click DlgSkillActive/SkillView/_uiGrid/3");
        WaitFor("DlgSkillActive/_name  label \"Whirlwind\"");
        Do("click DlgSkillActive/UnlockBtn");
        WaitFor("DlgSkillActive/_lv  label \"1\"");
        Assert.Equal(1, role.Skills[31011]);
        Assert.Equal(money - 100, role.Money);

        // Heavy Strike (slot 0) goes from level 1 to 2 for 50 and a skill book
        Do("click DlgSkillActive/SkillView/_uiGrid/0");
        Do("click DlgSkillActive/UpgradeBtn");
        WaitFor("DlgSkillActive/_lv  label \"2\"");
        Assert.Equal(money - 150, role.Money);
        Assert.Equal(books - 1, role.CountItem(SKILL_BOOK));

        // Charge (slot 7) unlocks at level 20: the client offers no unlock, and the server refuses it
        Do("click DlgSkillActive/SkillView/_uiGrid/7");
        Assert.Contains("DlgSkillActive/UnlockBtn  button (disabled)", WaitFor("\"Charge\""));
        UEC2SCmd.CmdUnlockSkill(31021);

        // one key upgrades each button's skill as far as the money and the level go
        Do("click DlgSkillActive/OneKeyUpgradeBtn");
        RunUntil(() => role.Skills[31011] > 1 && role.Skills[31001] > 2);
        Assert.False(role.Skills.ContainsKey(31021));
        Assert.True(role.Money < money - 150);
    }

    [Fact]
    public void PassiveSkillsUpgradeAndOneWithoutItsPremiseLevelIsRefused()
    {
        EnterWorld("skills2", "Hero");
        ServerRole role = ServerRole("skills2");
        long money = role.Money;
        OpenSkills();
        Do("click DlgSkillMain/_gridViewTab/_uiGridBase/1");
        WaitFor("[DlgSkillPassive]");

        // Fury needs Toughness at level 2
        Do("click DlgSkillPassive/SkillView/_uiGrid/1");
        Assert.Contains("DlgSkillPassive/UpgradeBtn  button (disabled)", WaitFor("\"Fury\""));

        // Toughness 1 -> 2 for 20; its cap is 5 a level of itself
        Do("click DlgSkillPassive/SkillView/_uiGrid/0");
        Do("click DlgSkillPassive/UpgradeBtn");
        WaitFor("DlgSkillPassive/_lv  label \"2/15\"");
        Assert.Equal(money - 20, role.Money);

        // now Fury unlocks
        Do("click DlgSkillPassive/SkillView/_uiGrid/1");
        Do("click DlgSkillPassive/UpgradeBtn");
        WaitFor("DlgSkillPassive/_lv  label \"1/6\"");
        Assert.Equal(1, role.Skills[31102]);
    }

    [Fact]
    public void BloodlineSkillsUnlockAndTheSpareRuneSwitchesWithTheOneInUse()
    {
        EnterWorld("skills3", "Hero");
        ServerRole role = ServerRole("skills3");
        long money = role.Money;
        OpenSkills();
        Do("click DlgSkillMain/_gridViewTab/_uiGridBase/2");
        WaitFor("[DlgSkillBlood]");

        // a rune needs its stage's skill first
        Do("click DlgSkillBlood/SkillView/_uiGrid/1");
        Assert.Contains("DlgSkillBlood/UpgradeBtn  button (disabled)", WaitFor("\"Bull Rune: Rage\""));
        Do("click DlgSkillBlood/SkillView/_uiGrid/0");
        Do("click DlgSkillBlood/UpgradeBtn");
        WaitFor("DlgSkillBlood/_lv  label \"1/10\"");
        Assert.Equal(money - 200, role.Money);

        // the first rune is in use, the second spare
        Do("click DlgSkillBlood/SkillView/_uiGrid/1");
        Do("click DlgSkillBlood/UpgradeBtn");
        WaitFor("DlgSkillBlood/_lv  label \"1/5\"");
        Do("click DlgSkillBlood/SkillView/_uiGrid/2");
        Do("click DlgSkillBlood/UpgradeBtn");
        RunUntil(() => role.SpareBloodSkills.Contains(31203));
        Assert.Contains("DlgSkillBlood/SwitchBtn  button\n", WaitFor("DlgSkillBlood/_lv  label \"1/5\""));

        // switching puts Stone in use and Rage aside
        Do("click DlgSkillBlood/SwitchBtn");
        WaitFor("DlgSkillBlood/SwitchBtn  button (disabled)");
        Assert.Equal(new int[] { 31202 }, role.SpareBloodSkills.ToArray());
    }

    [Fact]
    public void BloodPerfusionFusesPoursAndSwitchesForItsCostsAndRefusesAnotherSkillThanThePerfusedOne()
    {
        EnterWorld("skills4", "Hero");
        ServerRole role = ServerRole("skills4");
        long money = role.Money;
        int essences = role.CountItem(31901);
        int crystals = role.CountItem(31902);
        OpenSkills();
        Do("click DlgSkillMain/_gridViewTab/_uiGridBase/2");
        Do("click DlgSkillPerfusionTab/tabView/_uiGridBase/1");
        WaitFor("DlgSkillPerfusion/skillName_Label  label \"Heavy Strike\"");

        // a fuse at level 1, never perfused, takes 2 * 1.5 essences, 1 * 1.5 crystals and 500 * 1.5
        Do("click DlgSkillPerfusion/skillFuse_Btn");
        RunUntil(() => role.PerfusionValue > 0);
        Assert.Equal(essences - 3, role.CountItem(31901));
        Assert.Equal(crystals - 2, role.CountItem(31902));
        Assert.Equal(money - 750, role.Money);
        int value = role.PerfusionValue;
        WaitFor("DlgSkillPerfusion/skillCurPerfusionValue_Label  label \"Fused: " + value + "\"");

        // pouring puts the value into Heavy Strike (once the fuse has played)
        RunFrames(50);
        Do("click DlgSkillPerfusion/skillPerfusion_Btn");
        WaitFor("DlgSkillPerfusion/skillPerfusionTimes_Label  label \"Perfused 1 times\"");
        Assert.Equal(value, role.PerfusionAddon[0]);
        Assert.Equal(0, role.PerfusionValue);

        // Whirlwind is not the perfused skill: only switching is offered, for a seal
        RunFrames(40);
        Do("click DlgSkillPerfusion/_gridViewSkill/_uiGrid/1");
        Assert.Contains("DlgSkillPerfusion/skillFuse_Btn  button (disabled)", WaitFor("DlgSkillPerfusion/skillName_Label  label \"Whirlwind\""));
        UEC2SCmd.SkillPerfusion(2, 1);
        Do("click DlgSkillPerfusion/skillSwitch_Btn");
        RunUntil(() => role.PerfusionType == 1);
        Assert.Equal(2, role.CountItem(31903));
        Assert.Equal(money - 750, role.Money);
    }

    [Fact]
    public void TheHudsSkillButtonsCastTheLearntSkillsAndTheNormalAttackChainsIntoACombo()
    {
        EnterWorld("skills5", "Hero");

        // Whirlwind, button 1, is not learnt yet
        string screen = WaitFor("DlgMain/MainSkill/Skill0/Icon  sprite heavy_strike\n");
        Assert.Contains("DlgMain/MainSkill/Skill1  button (disabled)", screen);

        // each press casts the step due and the chain's strip marks the steps done
        Do("click DlgMain/MainSkill/Skill0");
        WaitFor("DlgMain/MainSkill/Skill0/Icon  sprite heavy_strike2");
        Do("click DlgMain/MainSkill/Skill0");
        screen = WaitFor("DlgMain/MainSkill/Skill0/Icon  sprite heavy_strike3");
        Assert.Contains("DlgMain/SkillSequence/_skillGridView/_uiGridBase/1/_finishIndexSp  sprite Main_Skillsequence_GoldTwo", screen);
        Assert.Contains("DlgMain/SkillSequence/_skillGridView/_uiGridBase/2/_unfinishIndexSp  sprite Main_Skillsequence_GrayThree", screen);
    }

    [Fact]
    public void TheBranchSwitchesToTheOtherBranchOfTheProfessionAndNotToOneItHasNot()
    {
        EnterWorld("skills6", "Hero");
        ServerRole role = ServerRole("skills6");
        OpenSkills();
        WaitFor("DlgSkillActive/BranchTab/_name  label \"Warrior\"");

        // no such branch: left as it was
        UEGSC2SSwitchBranch wrong = new UEGSC2SSwitchBranch();
        wrong.branch = 3;
        UEGlobal.GetSession().SendGameData(wrong);
        RunFrames(10);
        Assert.Equal(0, role.Branch);

        Do("click DlgSkillActive/SwitchProfBtn");
        WaitFor("DlgSwitchProf/_nameRight  label \"Guardian\"");
        Do("click DlgSwitchProf/_chooseRightBtn");
        WaitFor("DlgSkillActive/BranchTab/_name  label \"Warrior: Guardian\"");
        Assert.Equal(2, role.Branch);
        Assert.Equal(2, UEGlobal.GetHostPlayer().Branch);

        // the page of the new branch shows the learnt skills; its own branch is not offered again
        Assert.Contains("DlgSkillActive/_lv  label \"1\"", Screen());
        Do("click DlgSkillActive/SwitchProfBtn");
        WaitFor("DlgSwitchProf/_chooseRightBtn  button (disabled)");
    }

    [Fact]
    public void AQteShowsEachStagesButtonsAndEndsWhenTheyAreAllPressedOrOneRunsOut()
    {
        EnterWorld("skills7", "Hero");
        ServerRole role = ServerRole("skills7");
        ServerLink link = LinkOf(role);

        // the world's combat breaks into a QTE: the enter skill is cast and answered, and the first
        // stage shows its two buttons
        ServerSkill.StartQTE(mServer, link, 99);
        WaitFor("DlgQTE/_qteBtnParent/Btn1/_btn  button");
        Do("click DlgQTE/_qteBtnParent/Btn0/_btn");
        Do("click DlgQTE/_qteBtnParent/Btn1/_btn");

        // its trigger skill is answered, and the second stage shows three
        WaitFor("DlgQTE/_qteBtnParent/Btn2/_btn  button");
        Assert.Equal(2, role.QTEStep);
        Do("click DlgQTE/_qteBtnParent/Btn0/_btn");
        WaitFor("DlgQTE/_qteBtnParent/Btn1/_btn  button");
        Do("click DlgQTE/_qteBtnParent/Btn1/_btn");
        WaitFor("DlgQTE/_qteBtnParent/Btn2/_btn  button");
        Do("click DlgQTE/_qteBtnParent/Btn2/_btn");
        RunUntil(() => role.QTEStep == -1 && !Screen().Contains("[DlgQTE]"));

        // a button left to run out ends the next QTE at the client; the server still waits for its trigger
        ServerSkill.StartQTE(mServer, link, 99);
        WaitFor("DlgQTE/_qteBtnParent/Btn1/_btn  button");
        RunUntil(() => !Screen().Contains("[DlgQTE]"));
        Assert.Equal(1, role.QTEStep);
    }

    [Fact]
    public void TheServerRefusesLearningWithoutTheMoneyOrTheBooksAndUnlockingALearntSkill()
    {
        EnterWorld("skills8", "Hero");
        ServerRole role = ServerRole("skills8");
        role.Money = 50;
        role.TakeItem(SKILL_BOOK, role.CountItem(SKILL_BOOK));

        UEC2SCmd.CmdUnlockSkill(31011);                // 100 to unlock
        UEC2SCmd.CmdLearnSkill(31001, false, false);   // a book to upgrade
        UEC2SCmd.CmdUnlockSkill(31101);                // learnt already
        UEC2SCmd.CmdLearnSkill(31101, false, false);   // 20, no book: taken
        RunUntil(() => role.Skills[31101] == 2);

        Assert.False(role.Skills.ContainsKey(31011));
        Assert.Equal(1, role.Skills[31001]);
        Assert.Equal(30, role.Money);
    }

    // a learnt skill's cast starts its cool-down at the server (SET_COOLDOWN), which the HUD button
    // shows; a press while it runs is refused at the client, a cast that comes anyway at the server;
    // each skill cools down on its own
    [Fact]
    public void ACastStartsItsSkillsCoolDownAndAPressWhileItRunsIsRefused()
    {
        CreateRole("skills9", "Hero");
        ServerRole role = ServerRole("skills9");
        role.Skills = new System.Collections.Generic.Dictionary<int, int>();
        role.Skills[31001] = 1;
        role.Skills[31011] = 1;
        role.Skills[31021] = 1;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("DlgMain/MainSkill/Skill2/Icon  sprite charge");
        UEHostCoolTime coolTime = UEGlobal.GetCoolTimeMan();
        UISprite mask = UEGlobal.GetUIMan().GetDialog<DlgMain>().transform.Find("MainSkill/Skill1/CoolDown").GetComponent<UISprite>();

        Do("click DlgMain/MainSkill/Skill1");
        RunUntil(() => coolTime.GetSkillCT(31011) != null && mask.fillAmount > 0);
        Assert.Equal(8000, coolTime.GetSkillCT(31011).MaxTime);
        Assert.Null(coolTime.GetSkillCT(31021));
        long end = role.SkillCoolDownEnds[1];

        Do("click DlgMain/MainSkill/Skill1");
        Assert.Contains("The skill is cooling down.", WaitFor("[DlgTipMan]"));
        UEGSC2SCastSkill again = new UEGSC2SCastSkill();
        again.skill_id = 31011;
        UEGlobal.GetSession().SendGameData(again);
        Do("click DlgMain/MainSkill/Skill2");
        RunUntil(() => coolTime.GetSkillCT(31021) != null && coolTime.GetSkillCT(31021).MaxTime == 12000);
        Assert.Equal(end, role.SkillCoolDownEnds[1]);
    }
}
