/*
 * Shows one step of a scripted talk: the speaker's name on the left or right, the line of text,
 * and a character model in the viewport. ShowDialog stops auto-movement and the robot, fills the
 * texts, optionally preloads the next step's model, and stores the step in curDialogTemplate. The
 * end-talk and click handlers report back to the dialog manager using that step's id_talk, so they
 * do nothing until ShowDialog has run.
 */
using UnityEngine;

public class DlgFSDialog : DlgPanel {

    public DlgFSViewPort viewPort;

    public UILabel content;
    public UILabel talkerNameLeft;
    public UILabel talkerNameRight;

    public UIPlayTween enter;

    public UIPlayTween[] tweenLeft;
    public UIPlayTween[] tweenRight;

    //end talk button
    public DlgButton _endTalkBtn;

    /// <summary>
    /// The talk step currently shown. It is set at the end of ShowDialog, after its model has been
    /// loaded.
    /// </summary>
    private TALK_PROC curDialogTemplate;


    /// <summary>
    /// Plays the enter tween and binds the end-talk button. Neither reference is null-checked.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        //start the dlg enter tween
        enter.Play(true);

        //set button callback
        _endTalkBtn.SetOnClickCallback(EndTalkCallBack);
    }

    //end show dialog
    private void EndTalkCallBack()
    {
        UEDialogMan dlgMan = UEGlobal.GetDialogMan();
        if (dlgMan != null && curDialogTemplate != null)
        {
            // End talk
            dlgMan.EndTalk(curDialogTemplate.id_talk);
        }
    }

    /// <summary>
    /// A null step returns early, so curDialogTemplate keeps the previous step.
    /// </summary>
    public void ShowDialog(TALK_PROC dialog, bool isFirst)
    {
        if (dialog == null)
        {
            return;
        }

        //stop auto move and robot while talking
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // Stops auto-moving and turns the robot off, marked as a manual source, so the player is
        // stationary during the talk.
        if (hostPlayer != null && hostPlayer.IsAutoMoving())
        {
            hostPlayer.FSM.StopAutoMove(true);
        }
        UERobot robot = UEGlobal.GetRobot();
        if (robot != null && robot.IsRunning())
        {
            robot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
        }

        //show dlg talker name
        if ((int)dialog.modelDir == 0)
        {

            // A modelDir of 0 shows the left name plate and hides the right one. Any other value
            // does the reverse.
            talkerNameLeft.transform.parent.gameObject.SetActive(true);
            talkerNameRight.transform.parent.gameObject.SetActive(false);
            talkerNameLeft.text = UIUtility.ParseText( UEGlobal.GetDataMan().GetTalkTextByID(dialog.text_name));

        }
        else
        {
            talkerNameLeft.transform.parent.gameObject.SetActive(false);
            talkerNameRight.transform.parent.gameObject.SetActive(true);
            talkerNameRight.text = UIUtility.ParseText(UEGlobal.GetDataMan().GetTalkTextByID(dialog.text_name));
        }

        //set text on dlg
        content.text = UIUtility.ParseText(UEGlobal.GetDataMan().GetTalkTextByID(dialog.text));

        if (isFirst)
        {
            //if need preload data of next dialog, Load next dialog
            DATA_TYPE temp;
            // On the first step, the next step's model is preloaded only when that model sits on
            // the other side. For example, current 0 and next 1 loads the next model first, then
            // the current one.
            TALK_PROC next = UEGlobal.GetDataMan().GetData(dialog.nextDialogID, ID_SPACE.ID_SPACE_TALK, out temp) as TALK_PROC;
            if (next != null && next.modelDir != dialog.modelDir)
            {
                viewPort.LoadModel(next.modelID, next.modelDir);
            }
        }

        //when playing current dialog, load current dialog
        viewPort.LoadModel(dialog.modelID, dialog.modelDir);

        //store current dialog
        curDialogTemplate = dialog;
    }

    /// <summary>
    /// Forwards a click to the dialog manager with the current step's id_talk.
    /// </summary>
    private void OnClickDialog()
    {
        UEDialogMan dlgMan = UEGlobal.GetDialogMan();
        if (dlgMan != null && curDialogTemplate != null)
        {
            dlgMan.ClickDialog(curDialogTemplate.id_talk);
        }
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public override void OnShow()
    {
        base.OnShow();

        // Each time the dialog is shown, it moves to the top 2D UI camera layer.
        SetLayer(DlgCamLayer.UI_2D_Top);
    }
}
