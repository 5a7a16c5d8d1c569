using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// In the world: the joystick held and dragged moves the host over the flat ground where the
// server put it, the game camera follows, and letting go stops the host. The NPCs and monsters
// of the instance appear where the server's settings place them.
public class WorldTests : ClientTest
{
    static Vector3 CameraPos()
    {
        return BelraVex.BelraVexRoot.UECamera.CameraMain.transform.position;
    }

    // enters the world and waits until the host has its run speed and the camera is behind it
    UEHostPlayer EnterWorldAtRest()
    {
        EnterWorld("tester", "Hero");
        WaitFor("[DlgJoystick]");
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        DateTime end = DateTime.Now.AddSeconds(10);
        while (host.GetMoveSpeed() == 0 && DateTime.Now < end)
        {
            RunFrames(1);
        }
        RunFrames(10);
        GameServerSettings settings = mServer.Settings;
        Assert.Equal(new Vector3(settings.StartX, settings.StartY, settings.StartZ), host.GetPos());
        return host;
    }

    // the capital's opening banner shows as the host enters, then goes
    [Fact]
    public void EnteringTheCapitalShowsItsOpening()
    {
        CreateRole("tester", "Hero");
        Do("click DlgSelectRole/_enterGame");
        string screen = WaitFor("[DlgSceneOpen]");
        Assert.Contains("DlgSceneOpen/NameLabelEn  label \"Capital\"", screen);
        RunUntil(delegate { return !Screen().Contains("[DlgSceneOpen]"); });
    }

    [Fact]
    public void TheHeldJoystickMovesTheHostOnTheGroundAndTheCameraFollows()
    {
        UEHostPlayer host = EnterWorldAtRest();
        Vector3 start = host.GetPos();
        Vector3 camStart = CameraPos();
        // the stick pushed up walks the host the way the camera looks, on the ground
        Vector3 ahead = BelraVex.BelraVexRoot.UECamera.CameraMain.transform.forward;
        ahead.y = 0;
        ahead.Normalize();

        Assert.True(mPlayer.Execute("press DlgJoystick"));
        Assert.True(mPlayer.Execute("drag DlgJoystick 0 80"));
        RunFrames(15);

        Vector3 moved = host.GetPos() - start;
        Assert.True(moved.magnitude > 1f, "moved " + moved);
        Assert.True(Vector3.Dot(moved.normalized, ahead) > 0.99f, "moved " + moved + ", ahead " + ahead);
        Assert.Equal(start.y, host.GetPos().y, 3);
        Assert.NotNull(host.FSM.GetCurStateAs_Move());
        // the camera keeps its place behind the host
        Vector3 camMoved = CameraPos() - camStart;
        Assert.True((camMoved - moved).magnitude < 0.5f, "camera moved " + camMoved + ", host " + moved);
    }

    [Fact]
    public void LettingTheJoystickGoStopsTheHost()
    {
        UEHostPlayer host = EnterWorldAtRest();
        Assert.True(mPlayer.Execute("press DlgJoystick"));
        Assert.True(mPlayer.Execute("drag DlgJoystick 80 0"));
        RunFrames(5);
        Assert.True(mPlayer.Execute("release DlgJoystick"));
        RunFrames(2);
        Vector3 stopped = host.GetPos();

        RunFrames(10);

        Assert.Equal(stopped, host.GetPos());
        Assert.NotNull(host.FSM.GetCurStateAs_Stand());
    }

    // the NPC of the settings' entry i as the client sees it
    static UENPC Npc(int i)
    {
        return UEGlobal.GetNPC((UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT) | (long)(i + 1));
    }

    [Fact]
    public void TheInstancesNpcsAndMonstersAppearAreSelectedAndAnNpcTalks()
    {
        EnterWorld("tester", "Hero");
        RunUntil(delegate { return Npc(2) != null; });
        ServerWorld.Npc wolf = mServer.Settings.Npcs[0];
        Assert.Equal(new Vector3(wolf.X, wolf.Y, wolf.Z), Npc(0).GetPos());
        Assert.Equal("Grey Wolf", Npc(0).Name);
        Assert.True(Npc(0).IsMonster());
        Assert.True(Npc(1).IsBoss());
        Assert.False(Npc(2).IsMonster());
        Assert.Equal(wolf.MaxHp, Npc(0).CurHP);

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        Assert.True(host.UCSelectTarget(Npc(0).NID));
        RunUntil(delegate { return host.GetSelTarget() == Npc(0).NID; });
        WaitFor("Grey Wolf");
        Assert.True(host.UCSelectTarget(Npc(1).NID));
        Assert.Contains("DlgTargetMain/BossTarget/_lv  label \"Lv.12\"", WaitFor("DlgTargetMain/BossTarget/_hpBar/_hpLabel  label \"2000/2000\""));

        // the village elder talks when selected
        Assert.True(host.UCSelectTarget(Npc(2).NID));
        WaitFor("DlgFSDialog/content  label \"Welcome, traveller. The town gate is to the north.\"");
    }

    [Fact]
    public void ATapOnTheElderOpensItsTalkAndOneOnTheGroundSelectsNothing()
    {
        UEHostPlayer host = EnterWorldAtRest();
        RunUntil(delegate { return Npc(2) != null; });
        Do("tap 640 20");
        RunFrames(5);
        Assert.Equal(0, host.GetSelTarget());

        TapAt(Npc(2).GetPos() + Vector3.up);
        WaitFor("DlgFSDialog/content  label \"Welcome, traveller. The town gate is to the north.\"");
        Assert.Equal(Npc(2).NID, host.GetSelTarget());
    }

    // the dropped items in sight
    static List<UEMatter> Drops()
    {
        return new List<UEMatter>(UEGlobal.GetMatterMan().GetMatterDict().Values).FindAll(delegate(UEMatter m) { return m.IsItem(); });
    }

    // the host casts its first shortcut skill at the selected monster
    void Strike()
    {
        WaitFor("DlgMain/MainSkill/Skill0  button\n");
        Do("click DlgMain/MainSkill/Skill0");
    }

    [Fact]
    public void AMonsterAttackedLosesHpDiesAndDropsWhatTheHostPicksUp()
    {
        mServer.Settings.SkillDamage = 150;
        EnterWorld("tester", "Hero");
        RunUntil(delegate { return Npc(0) != null; });
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UENPC wolf = Npc(0);
        // Tab picks the nearest monster
        Do("click DlgMain/_tabButton");
        RunUntil(delegate { return host.GetSelTarget() == wolf.NID; });

        Strike();
        WaitFor("DlgTargetMain/NormalTarget/_hpBar/_hpLabel  label \"150/300\"");
        // it strikes back
        RunUntil(delegate { return host.CurHP == mServer.Settings.Hp - mServer.Settings.Npcs[0].Damage; });

        ServerRole role = ServerRole("tester");
        int exp = role.Exp;
        Strike();
        RunUntil(delegate { return wolf.IsDead(); });
        // its experience
        RunUntil(delegate { return role.Exp == exp + mServer.Settings.Npcs[0].Exp; });
        RunUntil(delegate { return Drops().Count == 1; });

        // the host walks onto the drop: the ore goes to its bag
        int ore = role.CountItem(30011);
        HostStandsAt(Drops()[0].GetPos());
        RunUntil(delegate { return role.CountItem(30011) == ore + 2; });
        RunUntil(delegate { return Drops().Count == 0; });
    }

    // the wolf's strike back puts the host in a fight (SELF_INFO_0), in which the client refuses a
    // duel or a carry; seven seconds with no strike end it
    [Fact]
    public void AMonstersStrikeBackPutsTheHostInAFightThatEndsWhenNoStrikeFollows()
    {
        EnterWorld("tester", "Hero");
        RunUntil(delegate { return Npc(0) != null; });
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        Assert.True(host.UCSelectTarget(Npc(0).NID));
        Assert.False(host.Fighting);

        Strike();
        RunUntil(delegate { return host.Fighting && host.PrepareFighting; });
        DateTime struck = DateTime.Now;
        RunUntil(delegate { return !host.Fighting; });
        Assert.True(DateTime.Now - struck > TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void TheWolfKingStrikesBackUntilTheHostDiesAndADeadHostStrikesNoMoreUntilRevived()
    {
        mServer.Settings.Npcs[1].Qte = false;
        EnterWorld("tester", "Hero");
        RunUntil(delegate { return Npc(1) != null; });
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UENPC king = Npc(1);
        Assert.True(host.UCSelectTarget(king.NID));
        RunUntil(delegate { return host.GetSelTarget() == king.NID; });
        ServerRole role = ServerRole("tester");

        // 600 HP, 250 a strike back: the third strike kills the host
        for (int i = 1; i <= 3; i++)
        {
            Strike();
            int hp = System.Math.Max(mServer.Settings.Hp - i * mServer.Settings.Npcs[1].Damage, 0);
            RunUntil(delegate { return role.Hp == hp && host.CurHP == hp; });
        }
        WaitFor("[DlgRevive]");
        Assert.Contains("Wolf King", Screen());
        Assert.True(host.IsDead());

        // the dead host's cast is not answered: the king keeps its HP
        int kingHp = king.CurHP;
        host.skillHandeler.CastSkill(31001, false, king.NID, false);
        RunFrames(10);
        Assert.Equal(kingHp, king.CurHP);
        Assert.Equal(kingHp, role.Npcs[1].Hp);

        // revived, at half its HP (the first paid revive's)
        Do("click DlgRevive/PayBtn");
        RunUntil(delegate { return !host.IsDead() && role.Hp == mServer.Settings.Hp / 2 && host.CurHP == mServer.Settings.Hp / 2; });
    }

    // the Wolf King, struck, breaks into the profession's QTE: a stage pressed in time hits it (its
    // damage raised by the stage's percent) and shows the hit and the total; a stage missed ends it,
    // and the result shows until the QTE's dialog closes
    [Fact]
    public void StrikingTheWolfKingOpensAQteWhoseHitsAndResultShow()
    {
        EnterWorld("tester", "Hero");
        RunUntil(delegate { return Npc(1) != null; });
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        Assert.True(host.UCSelectTarget(Npc(1).NID));
        Strike();
        WaitFor("DlgQTE/_qteBtnParent/Btn1/_btn  button");
        Do("click DlgQTE/_qteBtnParent/Btn0/_btn");
        Do("click DlgQTE/_qteBtnParent/Btn1/_btn");
        string screen = WaitFor("DlgQTE/_qteDamageShowOffset/Hit0/_damageText  label \"132\"");
        Assert.Contains("DlgQTE/_totalDamageText  label \"132\"", screen);
        Assert.Equal(2000 - 120 - 132, ServerRole("tester").Npcs[1].Hp);

        screen = WaitFor("DlgQTE/_qteResult/_result  label \"Stages cleared: 1/2\"");
        Assert.Contains("DlgQTE/_qteResult/_content  label \"Damage +10%\"", screen);
        Assert.False(host.InQTEState);
        RunUntil(delegate { return !Screen().Contains("[DlgQTE]"); });
    }

    // the host stands at pos, as the server is told by its stop
    static void HostStandsAt(Vector3 pos)
    {
        UEGlobal.GetHostPlayer().SetPos(pos);
        UEGSC2SPlayerMove move = new UEGSC2SPlayerMove();
        move.pos_x = pos.x;
        move.pos_y = pos.y;
        move.pos_z = pos.z;
        move.move_flags = 32;
        UEGlobal.GetSession().SendGameData(move);
    }

    [Fact]
    public void TheHostGathersAMineItStandsByIntoItsBag()
    {
        EnterWorld("tester", "Hero");
        RunUntil(delegate { return UEGlobal.GetMatterMan().GetMatterDict().Count == 3; });
        ServerRole role = ServerRole("tester");
        int ore = role.CountItem(30011);
        UEMatterMine vein = UEGlobal.GetMatterMan().FindNearestMine(38030, false);
        Assert.Equal("Bronze Vein", vein.GetMatterName());

        // away from the veins nothing is gathered
        RunFrames(20);
        Assert.Equal(0, role.Gathering);

        HostStandsAt(vein.GetPos());
        RunUntil(delegate { return role.Gathering == vein.MID; });
        WaitFor("DlgProgressBar/_title  label \"Mining\"");
        RunUntil(delegate { return role.CountItem(30011) == ore + 3; });
        RunUntil(delegate { return UEGlobal.GetMatter(vein.MID) == null && UEGlobal.GetMatterMan().GetMatterDict().Count == 2; });
        Assert.Equal(0, role.Gathering);
    }
}
