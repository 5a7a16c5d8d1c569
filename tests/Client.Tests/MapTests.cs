using System;
using GNET;
using Xunit;

// Map and navigation: each feature reached from DlgMain as a person reaches it, against the game server stand-in.
public class MapTests : ClientTest
{
    [Fact]
    public void TheMapShowsTheLinesWithTheirLoadChangesLineAndRefusesALineThatIsGone()
    {
        EnterWorld("mapper", "Mapper");
        Do("click DlgMain/_mapBtn");
        WaitFor("DlgMap/_lineScroll/_uiGridBase/1/_name  label \"3 Line\"");
        Assert.Contains("DlgMap/_lineLabel  label \"1 Line\"", Screen());
        Assert.Contains("DlgMap/_lineScroll/_uiGridBase/0/_load  label \"Free\"", Screen());

        Do("click DlgMap/_worldBtn");
        WaitFor("DlgMap/_nameLabel  label \"World map\"");
        Do("click DlgMap/_backBtn");
        WaitFor("DlgMap/_nameLabel  label \"Capital\"");

        Do("click DlgMap/_lineScroll/_uiGridBase/0");
        RunUntil(() => UEGlobal.GetServerListMan().CurLineID == 2);
        Assert.Equal(2, ServerRole("mapper").Line);
        WaitFor("DlgMain/_line  label \"2\"");

        // the line left the server's list after the map listed it
        Do("click DlgMain/_mapBtn");
        WaitFor("DlgMap/_lineScroll/_uiGridBase/1/_name  label \"3 Line\"");
        mServer.Settings.Lines.Remove(3);
        Do("click DlgMap/_lineScroll/_uiGridBase/1");
        Assert.Contains("No line is available", WaitFor("[DlgTipMan]"));
        Assert.Equal(2, ServerRole("mapper").Line);
    }

    [Fact]
    public void TappingTheMapWalksTheHostThere()
    {
        EnterWorld("mapper", "Mapper");
        Do("click DlgMain/_mapBtn");
        WaitFor("DlgMap/_postionLabel  label \"12,-8\"");
        // the capital's map is 512 across its 512 m: a tap 30 right and 4 up of its centre is the place (30, 4)
        Do("click DlgMap/_Map/_mapTextureBtn 30 4");
        WaitFor("DlgMap/_postionLabel  label \"29,3\"");
        RunUntil(() => ServerRole("mapper").PosX > 29);
        Assert.InRange(ServerRole("mapper").PosZ, 3f, 4f);

        // the place as a link in the chat's input, the chat not opened before; sent, its link walks there
        Do("click DlgMap/_posBtn");
        WaitFor("DlgChatMain/Input  input \"Capital (29,3), line 1\"");
        Do("click DlgChatMain/SendBtn");
        WaitFor("DlgChatMain/LinkBtn  button");
        Do("click DlgChatMain/CloseButton");
        Do("click DlgMain/_mapBtn");
        Do("click DlgMap/_Map/_mapTextureBtn -30 4");
        RunUntil(() => ServerRole("mapper").PosX < 0);
        Do("click DlgMap/CloseButton");
        Do("click DlgMain/ChatMini/OpenBtn");
        Do("click DlgChatMain/LinkBtn");
        RunUntil(() => ServerRole("mapper").PosX > 28);
    }

    [Fact]
    public void QuickTravelTakesATravelScrollAndPutsTheHostAtTheGoal()
    {
        EnterWorld("mapper", "Mapper");
        Assert.Equal(2, ServerRole("mapper").CountItem(43001));
        Do("click DlgMain/_mapBtn");
        WaitFor("DlgMap/_postionLabel  label \"12,-8\"");
        Do("click DlgMap/_Map/_mapTextureBtn 150 100");
        WaitFor("DlgMain/QuickGoto/QuickGotoBtn  button");
        Do("click DlgMain/QuickGoto/QuickGotoBtn");
        RunUntil(() => ServerRole("mapper").CountItem(43001) == 1);
        WaitFor("DlgMap/_postionLabel  label \"150,100\"");
        Assert.Equal(150f, ServerRole("mapper").PosX);

        // the scroll the client still counts is gone at the server: refused, the host stays
        ServerRole("mapper").TakeItem(43001, 1);
        Do("click DlgMap/_Map/_mapTextureBtn -100 -100");
        WaitFor("DlgMain/QuickGoto/QuickGotoBtn  button");
        Do("click DlgMain/QuickGoto/QuickGotoBtn");
        RunFrames(30);
        Assert.InRange(ServerRole("mapper").PosX, 100f, 150f);
    }

    [Fact]
    public void TheMapListsTheEnemyInSightThatKilledTheHost()
    {
        EnterWorld("mapper", "Mapper");
        GameServerTests.TestLink other = new GameServerTests.TestLink();
        other.SignIn(mServer, "other", "pw");
        long id = other.CreateRole("Other", 1, 2).roleinfo.id;
        SelectRole select = new SelectRole();
        select.roleid = id;
        other.Send(select);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) != null; });

        // no enemies yet: the map lists its points only
        Do("click DlgMain/_mapBtn");
        WaitFor("DlgMap/_pointScroll/_uiGridBase/1/_name  label \"North Gate\"");
        Assert.DoesNotContain("DlgMap/_pointScroll/_uiGridBase/2", Screen());
        Do("click DlgMap/CloseButton");

        ServerHud.Kill(mServer, LinkOf(ServerRole("mapper")), id);
        Do("click DlgMain/_mapBtn");
        WaitFor("DlgMap/_pointScroll/_uiGridBase/2/_name  label \"Other\"");
        Assert.Contains("DlgMap/_pointScroll/_uiGridBase/2/_icon  sprite map_enemy_ico", Screen());
    }

    // the world map lists the war maps beside the capital: from River Keep (its world button shown)
    // the capital's entry walks the host toward River Keep's transfer point (-100, 0) while the
    // transport's bar fills, then takes it to the capital's (Transport); a transfer point the world
    // lacks is not answered
    [Fact]
    public void TheWorldMapTakesTheHostFromAWarMapToTheCapital()
    {
        CreateRole("mapper", "Mapper");
        ServerRole("mapper").InstanceId = 4102;
        EnterCreated();
        UEC2SCmd.UEGSC2STransport(4, 9);
        RunFrames(30);
        Assert.Equal(4102, ServerRole("mapper").InstanceId);

        Do("click DlgMain/_mapBtn");
        Do("click DlgMap/_worldBtn");
        string screen = WaitFor("DlgMap/_Map/_worldMapPointRoot/Map_4101/_btn");
        Assert.Contains("DlgMap/_nameLabel  label \"World map\"", screen);
        Do("click DlgMap/_Map/_worldMapPointRoot/Map_4/_btn");
        WaitFor("[DlgProgressBar]");
        Assert.Equal(4102, ServerRole("mapper").InstanceId);
        Assert.True(UEGlobal.GetHostPlayer().GetPos().x < 12f);
        RunUntil(() => ServerRole("mapper").InstanceId == 4 && UEGlobal.GetCurWorld().InstanceID == 4);
        Assert.Equal(120f, ServerRole("mapper").PosX);
    }
}
