using System;
using Xunit;

// Map and navigation: each job reached from DlgMain as a person reaches it, against the game server stand-in.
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
}
