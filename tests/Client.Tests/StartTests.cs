/*
 * Drives one start-up end to end: the loop is reset, the Player starts the main object, two frames
 * run, and the main frame, game run and login state are checked before the login screen is worked
 * through typed commands.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The start: the Player creates "MainFramework" with UEMainFrame, runs frames and answers typed commands
public class StartTests
{
    [Fact]
    public void PlayerStartsMainFrameAndShowsTheLoginScreen()
    {
        PlayerLoop.Reset();
        GameObject main = Player.Start();
        // The asserts below expect the login state and its dialog to be in place after these two
        // frames.
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();

        Assert.Same(main.GetComponent<UEMainFrame>(), UEMainFrame.Get());
        Assert.NotNull(UEGlobal.GetGameRun());
        Assert.Equal(UEMainFrame.CLIENT_STATE.GAMELOGIN, UEMainFrame.Get().ClientState);

        StringWriter screen = new StringWriter();
        Player player = new Player(screen);
        // Execute returns true for commands that keep the session going and false for quit, as the
        // asserts at both ends show.
        Assert.True(player.Execute("screen"));
        Assert.Contains("[DlgLogin]", screen.ToString());
        Assert.Contains("DlgLogin/_loginButton  button", screen.ToString());
        player.Execute("type DlgLogin/_account someone");
        Assert.Equal("someone", UIManager.Instance.GetDialog<DlgLogin>()._account.value);
        player.Execute("click Nowhere/_button");
        Assert.Contains("no such object: Nowhere/_button", screen.ToString());
        Assert.False(player.Execute("quit"));

        // Resetting the loop again must leave no main frame behind, so Get returns null
        // afterwards.
        PlayerLoop.Reset();
        Assert.Null(UEMainFrame.Get());
    }
}
