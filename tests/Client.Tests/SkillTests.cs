using System;
using Xunit;

// The skill window's jobs (DlgMain -> DlgMainMenu -> DlgSkillMain and its tabs) against the game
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
        Assert.Contains("DlgSkillBlood/SwitchBtn  button\n", WaitFor("DlgSkillBlood/_lv  label \"1/5\"").Replace("\r", ""));

        // switching puts Stone in use and Rage aside
        Do("click DlgSkillBlood/SwitchBtn");
        WaitFor("DlgSkillBlood/SwitchBtn  button (disabled)");
        Assert.Equal(new int[] { 31202 }, role.SpareBloodSkills.ToArray());
    }
}
