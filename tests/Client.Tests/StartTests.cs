using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The start: the Player creates "MainFramework" with UEMainFrame, runs frames and answers typed commands
public class StartTests
{
    [Fact]
    public void PlayerStartsMainFrameAndRunsFrames()
    {
        PlayerLoop.Reset();
        GameObject main = Player.Start();
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();

        Assert.Same(main.GetComponent<UEMainFrame>(), UEMainFrame.Get());
        Assert.NotNull(UEMainFrame.Get().Game.GameRun);
        Assert.Equal(UEMainFrame.CLIENT_STATE.GAMELOGIN, UEMainFrame.Get().ClientState);

        StringWriter screen = new StringWriter();
        Player player = new Player(screen);
        Assert.True(player.Execute("screen"));
        Assert.Contains("--", screen.ToString());
        player.Execute("click Nowhere/_button");
        Assert.Contains("no such object: Nowhere/_button", screen.ToString());
        Assert.False(player.Execute("quit"));

        PlayerLoop.Reset();
        Assert.Null(UEMainFrame.Get());
    }
}
