/*
 * Walks the UI as a person at the Player meets it: each test gets a freshly reset loop, its own
 * persistent data path and a client brought to the login screen. Then it acts through text
 * commands or direct calls and reads the printed screen back. PlayerLoop is static shared state,
 * so every test begins and ends with Reset, and tests run one at a time under the assembly-wide
 * setting. Screen() and Do() carry the pattern: Do applies a command and runs a frame, and Screen
 * dumps only what is shown now.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The UI framework as a person at the Player meets it: dialogs shown with their widgets, clicks
// and typing, message boxes, grid views, disabled buttons and the dialogs closed with a stage.
public class UITests : IDisposable
{
    /// <summary>
    /// The Player prints into this writer; Screen() empties it before each dump so an assertion
    /// never matches text from an earlier one.
    /// </summary>
    StringWriter mScreen = new StringWriter();
    Player mPlayer;

    public UITests()
    {
        PlayerLoop.Reset();
        // A GUID in format N has no dashes, so each test instance gets its own directory name
        // under the temp path and files persisted by one test are not seen by another.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ClientTests" + Guid.NewGuid().ToString("N"));
        Player.Start();
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
        // The Player is built only after start-up and two frames, so its first screen already
        // holds DlgLogin.
        mPlayer = new Player(mScreen);
    }

    public void Dispose()
    {
        // xUnit calls Dispose after every test; resetting here leaves the static loop empty for
        // the next one.
        PlayerLoop.Reset();
    }

    string Screen()
    {
        mScreen.GetStringBuilder().Clear();
        mPlayer.Execute("screen");
        return mScreen.ToString();
    }

    void Do(string line)
    {
        // The command must be accepted, and one frame then runs so that the dialogs it opens or
        // closes show up in the next Screen().
        Assert.True(mPlayer.Execute(line));
        PlayerLoop.RunFrame();
    }

    [Fact]
    public void LoginScreenTypesIntoInputsAndPicksTheServerFromItsList()
    {
        string screen = Screen();
        Assert.Contains("[DlgLogin]", screen);
        Assert.Contains("DlgLogin/_account  input", screen);
        Assert.Contains("DlgLogin/_password  input", screen);
        Assert.Contains("DlgLogin/_chooseSeverButton  button", screen);
        Assert.Contains("DlgLogin/_curServer  label \"Local\"", screen);

        Do("type DlgLogin/_account someone");
        Assert.Contains("DlgLogin/_account  input \"someone\"", Screen());

        Do("click DlgLogin/_chooseSeverButton");
        screen = Screen();
        Assert.Contains("[DlgServerSelect]", screen);
        Assert.Contains("DlgServerSelect/_serverGrid/_uiGridBase/0/_serverName  label \"Local\"", screen);
        Assert.Contains("DlgServerSelect/_serverGrid/_uiGridBase/0/_serverIp  label \"127.0.0.1\"", screen);
        // Only one server is listed at start, so the grid holds row 0 and no row 1.
        Assert.DoesNotContain("_uiGridBase/1", screen);
        // The main login part is not listed while the server choice is open, and it comes back
        // after confirming, as the asserts below check.
        Assert.DoesNotContain("DlgLogin/_mainLogin", screen);

        Do("click DlgServerSelect/_serverGrid/_uiGridBase/0");
        Do("click DlgServerSelect/_confirmBtn");
        screen = Screen();
        Assert.DoesNotContain("[DlgServerSelect]", screen);
        Assert.Contains("DlgLogin/_curServer  label \"Local\"", screen);
        Assert.Contains("DlgLogin/_mainLogin/NoticeTxt  label", screen);
    }

    #region grid views
    [Fact]
    public void GridMakesACellPerRowSelectsTheClickedOneAndDropsCellsWhenTheRowsShrink()
    {
        Do("click DlgLogin/_chooseSeverButton");
        DlgServerSelect dlg = UIManager.Instance.GetDialog<DlgServerSelect>();
        UEServerInfo other = new UEServerInfo();
        other.ServerName = "Second";
        UEGlobal.GetServerListMan().ServerList.Add(other);
        // The list is changed directly, so SetInfo is called to rebuild the grid from it: two rows
        // give cells 0 and 1.
        dlg.SetInfo();
        string screen = Screen();
        Assert.Contains("DlgServerSelect/_serverGrid/_uiGridBase/0/_serverName  label \"Local\"", screen);
        Assert.Contains("DlgServerSelect/_serverGrid/_uiGridBase/1/_serverName  label \"Second\"", screen);
        // Before any click, the first row's name is the one shown as selected.
        Assert.Contains("DlgServerSelect/_selectServer  label \"Local\"", screen);

        Do("click DlgServerSelect/_serverGrid/_uiGridBase/1");
        Assert.Contains("DlgServerSelect/_selectServer  label \"Second\"", Screen());
        // A click selects the clicked cell and clears the selection on the other, so only one cell
        // is selected.
        Assert.True(dlg._serverGrid.GetCell(1).Selected);
        Assert.False(dlg._serverGrid.GetCell(0).Selected);

        UEGlobal.GetServerListMan().ServerList.Remove(other);
        dlg.SetInfo();
        // After the row is removed and SetInfo runs, a frame is run before counting, and then only
        // one cell is left.
        PlayerLoop.RunFrame();
        Assert.DoesNotContain("_uiGridBase/1", Screen());
        Assert.Equal(1, dlg._serverGrid.GetCellCount());
    }
    #endregion

    #region buttons
    [Fact]
    public void DisabledButtonIgnoresClicksUntilEnabledAgain()
    {
        Do("click DlgLogin/_chooseSeverButton");
        DlgServerSelect dlg = UIManager.Instance.GetDialog<DlgServerSelect>();
        dlg._confirmBtn.SetEnable(false);
        // A disabled button is printed with a "(disabled)" suffix.
        Assert.Contains("DlgServerSelect/_confirmBtn  button (disabled)", Screen());

        Do("click DlgServerSelect/_confirmBtn");
        // The click was ignored, so the dialog is still shown; after SetEnable(true) the same
        // click closes it.
        Assert.Contains("[DlgServerSelect]", Screen());

        dlg._confirmBtn.SetEnable(true);
        Do("click DlgServerSelect/_confirmBtn");
        Assert.DoesNotContain("[DlgServerSelect]", Screen());
    }

    [Fact]
    public void DisabledPanelLocksEveryButtonOfIt()
    {
        Do("click DlgLogin/_chooseSeverButton");
        UIManager.Instance.GetDialog<DlgServerSelect>().SetEnable(false);
        // With the whole panel disabled, its close button is ignored as well.
        Do("click DlgServerSelect/CloseButton");
        Assert.Contains("[DlgServerSelect]", Screen());
    }
    #endregion

    #region message boxes
    /// <summary>
    /// Each callback is stored as button, info1, info2 and info3 joined by spaces, and a null
    /// becomes an empty string: OK with three nulls gives "OK   ", with three trailing spaces.
    /// </summary>
    List<string> mAnswers = new List<string>();

    void OnAnswer(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
    {
        mAnswers.Add(whichBtn + " " + info1 + " " + info2 + " " + info3);
    }

    [Fact]
    public void MessageBoxShowsItsTextAndOnlyTheButtonsOfItsStyle()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, "Really?", "Question", OnAnswer, 1, "two", null);
        PlayerLoop.RunFrame();
        string screen = Screen();
        Assert.Contains("[DlgMsgBox]", screen);
        Assert.Contains("DlgMsgBox/_text  label \"Really?\"", screen);
        Assert.Contains("DlgMsgBox/_title  label \"Question\"", screen);
        Assert.Contains("DlgMsgBox/_btnOK  button", screen);
        Assert.Contains("DlgMsgBox/_btnCancel  button", screen);
        // OK_CANCEL shows only _btnOK and _btnCancel; the centred OK and the Yes button stay
        // hidden.
        Assert.DoesNotContain("DlgMsgBox/_btnOKCenter", screen);
        Assert.DoesNotContain("DlgMsgBox/_btnYes", screen);
    }

    [Fact]
    public void MessageBoxButtonRunsTheCallbackWithItsInfoAndClosesTheBox()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, "Leave?", string.Empty, OnAnswer, 7, null, null);
        PlayerLoop.RunFrame();
        Do("click DlgMsgBox/_btnNo");
        // Under YES_NO the No button reports CANCLE, so with info 7, null and null the record is
        // "CANCLE 7  ".
        Assert.Equal(new string[] { "CANCLE 7  " }, mAnswers.ToArray());
        Assert.DoesNotContain("[DlgMsgBox]", Screen());

        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "Done", string.Empty, OnAnswer, null, null, null);
        PlayerLoop.RunFrame();
        Assert.Contains("DlgMsgBox/_text  label \"Done\"", Screen());
        // The OK style uses the centred button, not _btnOK.
        Do("click DlgMsgBox/_btnOKCenter");
        Assert.Equal("OK   ", mAnswers[1]);
        Assert.DoesNotContain("[DlgMsgBox]", Screen());
    }

    [Fact]
    public void CallbackThatPopsAnotherBoxLeavesThatOneShown()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "First", string.Empty, delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
        {
            // The callback opens a second box while the first is being answered; the test expects
            // the second one to stay shown.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "Next", string.Empty, OnAnswer, null, null, null);
        }, null, null, null);
        PlayerLoop.RunFrame();
        Do("click DlgMsgBox/_btnOKCenter");
        string screen = Screen();
        Assert.Contains("DlgMsgBox/_text  label \"Next\"", screen);
        Assert.DoesNotContain("\"First\"", screen);
        Do("click DlgMsgBox/_btnOKCenter");
        // Only the second box records through OnAnswer, so one entry means its callback ran
        // exactly once.
        Assert.Single(mAnswers);
        Assert.DoesNotContain("[DlgMsgBox]", Screen());
    }

    [Fact]
    public void StackedMessageBoxesCloseOneAtATime()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "First", string.Empty, OnAnswer, 1, null, null);
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "Second", string.Empty, OnAnswer, 2, null, null);
        // Both boxes are popped before a single frame runs, and both are shown together.
        PlayerLoop.RunFrame();
        string screen = Screen();
        Assert.Contains("\"First\"", screen);
        Assert.Contains("\"Second\"", screen);

        Do("click DlgMsgBox/_btnOKCenter");
        Assert.Single(mAnswers);
        screen = Screen();
        // Splitting on the marker gives n+1 pieces for n boxes, so one piece less than the length
        // is the number still shown, which must be 1.
        Assert.Equal(1, screen.Split(new string[] { "[DlgMsgBox]" }, StringSplitOptions.None).Length - 1);

        Do("click DlgMsgBox/_btnOKCenter");
        Assert.Equal(2, mAnswers.Count);
        Assert.DoesNotContain("[DlgMsgBox]", Screen());

        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "Third", string.Empty, OnAnswer, 3, null, null);
        PlayerLoop.RunFrame();
        // A new box still opens and shows after the stack has emptied.
        Assert.Contains("DlgMsgBox/_text  label \"Third\"", Screen());
    }
    #endregion

    #region stages
    [Fact]
    public void EnteringTheGameClosesTheLoginDialogsAndLeavingItClosesTheGameOnes()
    {
        Do("click DlgLogin/_chooseSeverButton");
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "Kept", string.Empty, OnAnswer, null, null, null);
        // Switching to the game stage closes the login-stage dialogs on the next frame, while the
        // message box is kept; GetDialog then returns null for the closed dialog.
        UEMainFrame.Get().ClientState = UEMainFrame.CLIENT_STATE.GAMEGAME;
        PlayerLoop.RunFrame();
        string screen = Screen();
        Assert.DoesNotContain("[DlgLogin]", screen);
        Assert.DoesNotContain("[DlgServerSelect]", screen);
        Assert.Contains("DlgMsgBox/_text  label \"Kept\"", screen);
        Assert.Null(UIManager.Instance.GetDialog<DlgLogin>());

        UIManager.Instance.OpenDialog<DlgConsole>();
        PlayerLoop.RunFrame();
        Assert.Contains("[DlgConsole]", Screen());
        // Returning to the login stage closes the game-stage console, but the message box is still
        // kept.
        UEMainFrame.Get().ClientState = UEMainFrame.CLIENT_STATE.GAMELOGIN;
        PlayerLoop.RunFrame();
        screen = Screen();
        Assert.DoesNotContain("[DlgConsole]", screen);
        Assert.Contains("\"Kept\"", screen);
    }

    [Fact]
    public void CloseAllClosesTheDialogsOfTheStageButNotTheMainHudOrTheMessageBoxes()
    {
        Do("click DlgLogin/_chooseSeverButton");
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, "Kept", string.Empty, OnAnswer, null, null, null);
        // CloseAll closes the stage's dialogs but leaves message boxes open.
        DlgPanel.CloseAll();
        PlayerLoop.RunFrame();
        string screen = Screen();
        Assert.DoesNotContain("[DlgLogin]", screen);
        Assert.DoesNotContain("[DlgServerSelect]", screen);
        Assert.Contains("\"Kept\"", screen);

        Do("click DlgMsgBox/_btnOKCenter");
        Assert.Single(mAnswers);
        // With nothing open, the screen is exactly this text once carriage returns are removed, so
        // the check holds under either newline style.
        Assert.Equal("(no dialog shown)\n--\n", Screen().Replace("\r", ""));

        // in the game the main HUD stays
        UEMainFrame.Get().ClientState = UEMainFrame.CLIENT_STATE.GAMEGAME;
        PlayerLoop.RunFrame();
        // In the game stage CloseAll keeps DlgJoystick, the main HUD, and closes DlgConsole.
        UIManager.Instance.OpenDialog<DlgJoystick>();
        UIManager.Instance.OpenDialog<DlgConsole>();
        DlgPanel.CloseAll();
        PlayerLoop.RunFrame();
        screen = Screen();
        Assert.Contains("[DlgJoystick]", screen);
        Assert.DoesNotContain("[DlgConsole]", screen);
    }
    #endregion
}
