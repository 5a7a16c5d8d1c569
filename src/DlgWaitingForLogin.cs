/*
 * Login waiting dialog with two views: a plain connecting tip and a server queue showing position
 * and estimated wait. In the queue state, Tick recomputes the estimate about once per counter
 * period from how many positions were gained since Reset. In the other state, after Reconnect, it
 * opens the session once when the delay counter fills. The logo texture is loaded in OnInit and
 * released in OnClose.
 */
using UEngine;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

/// <summary>
/// Dialog for wait in the login phase
/// </summary>
public class DlgWaitingForLogin : DlgPanel
{
    public enum WAIT_STATE
    {
        LOGIN_WAIT,
        QUEUE,
    }

    //Queue node
    public GameObject QueueNode;

    //Queue background
    public GameObject QueueBackGround;

    //Queue position
    public UILabel LabPosition;

    //Queue wait time
    public UILabel LabWaitTime;

    //Normal tip
    public UILabel LabCommonTip;

    //Vip tip
    public UILabel LabVIPTip;

    //Cancel queue
    public DlgButton BtnCancelQueue;

    //Login with non-queue node
    public GameObject LoginWaitNode;

    //Login with non-queue tip
    public UILabel LabLoginWaitTip;

    //Login bg
    public UITexture LoginLogo;
    /// <summary>
    /// The same path is used for both the load in OnInit and the release in OnClose, so changing it
    /// between the two calls would leave the release unmatched.
    /// </summary>
    public string LOGIN_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_Loading&Theme1";

    //Current position
    private int mPosition = -1;

    //Left queue time
    private float mLeftSec = -1;

    //To count tick time
    private UECounter mCalcCnt = new UECounter();

    //Login need to reconnect
    private bool mIsReconnect = false;

    //Delay for open session
    private UECounter mCntDeleyOpenSession = new UECounter();

    //Current wait state
    private WAIT_STATE mWaitState = WAIT_STATE.LOGIN_WAIT;

    //Start queue count time
    private uint mStartCnt = 0;

    //Start position
    private int mStartPosition = 0;

    public override void OnInit()
    {
        base.OnInit();

        if (BtnCancelQueue != null)
        {
            BtnCancelQueue.SetOnClickCallback(this.OnCancelQueue);
        }

        // The texture is only requested when none is already assigned to the logo.
        if (null != LoginLogo && null == LoginLogo.mainTexture)
        {
            UEGlobal.GetUIAsset(LOGIN_TEXTURE_PATH, OnTextureLoaded);
        }

        SetWaitState(WAIT_STATE.LOGIN_WAIT);
        SetVIPWait(false);
    }

    private void OnTextureLoaded(string str, object obj)
    {
        // A failed load leaves the logo as it was.
        if (obj == null)
        {
            return;
        }
        if (null != LoginLogo)
        {
            LoginLogo.mainTexture = obj as Texture;
        }
    }

    /// <summary>
    /// Reset queue when initialized
    /// </summary>
    public void Reset(bool vip, int position)
    {
        mPosition = -1;
        mLeftSec = -1;
        // The estimate refreshes when this counter fills. mStartCnt and mStartPosition are the
        // baseline from which queue speed is measured.
        mCalcCnt.period = 1000;
        mCalcCnt.Reset(false);
        mStartCnt = UETimeUtil.GetMilliSecond();
        mStartPosition = position;

        SetVIPWait(vip);
        SetCurPosition(position);

        if (LabWaitTime != null)
        {
            LabWaitTime.text = string.Empty;
        }
    }

    /// <summary>
    /// Get wait state
    /// </summary>
    public WAIT_STATE GetWaitState()
    {
        // The state is read from whether QueueNode is active, not from mWaitState, so without
        // QueueNode this always reports LOGIN_WAIT.
        if (QueueNode != null && QueueNode.gameObject.activeSelf)
        {
            return WAIT_STATE.QUEUE;
        }
        return WAIT_STATE.LOGIN_WAIT;
    }

    /// <summary>
    /// Set wait state
    /// </summary>
    public void SetWaitState(WAIT_STATE state)
    {
        if (QueueNode != null)
        {
            QueueNode.SetActive(state == WAIT_STATE.QUEUE);
        }

        if (LoginWaitNode != null)
        {
            LoginWaitNode.SetActive(state == WAIT_STATE.LOGIN_WAIT);
        }

        if (LabPosition != null)
        {
            LabPosition.text = string.Empty;
        }

        if (LabWaitTime != null)
        {
            LabWaitTime.text = string.Empty;
        }

        mWaitState = state;
    }

    /// <summary>
    /// Set reconnect
    /// </summary>
    public void SetReconnect(bool val)
    {
        mIsReconnect = val;
    }

    /// <summary>
    /// reconnect server
    /// </summary>
    public void Reconnect(uint deleycnt)
    {
        BelraVex.UEMathUtil.ClampFloor<uint>(ref deleycnt, 1);
        mCntDeleyOpenSession.period = deleycnt;
        // Restarting the counter re-arms Tick, which opens the session on the tick the counter
        // becomes full.
        mCntDeleyOpenSession.Reset(false);
    }

    /// <summary>
    /// Options for vip
    /// </summary>
    public void SetVIPWait(bool vipwait)
    {
        if (LabCommonTip != null)
        {
            LabCommonTip.gameObject.SetActive(!vipwait);
        }

        if (LabVIPTip != null)
        {
            LabVIPTip.gameObject.SetActive(vipwait);
        }
    }

    /// <summary>
    /// Set current queue position
    /// </summary>
    public void SetCurPosition(int position)
    {
        mPosition = position;
        if (LabPosition != null)
        {
            LabPosition.text = mPosition.ToString();
        }

    }

    /// <summary>
    /// Set tip of login
    /// </summary>
    public void SetLoginWaitTip(string tip)
    {
        if (LabLoginWaitTip != null)
        {
            LabLoginWaitTip.text = tip;
        }
    }

    /// <summary>
    /// Calc wait time
    /// </summary>
    void CalcLeftTime()
    {
        // At the front of the queue the estimate is zero.
        if (mPosition == 0)
        {
            mLeftSec = 0;
            return;
        }

        float cntQueue = mStartPosition - mPosition;
        // With no progress since Reset, the previous estimate is kept; it starts at -1, so no time
        // is shown yet.
        if (cntQueue <= 0)
        {
            return;
        }

        uint curTick = UETimeUtil.GetMilliSecond();
        // At least 1000 ms must pass before measuring, so the rate is not computed from a
        // near-zero interval.
        if (curTick < mStartCnt + 1000)
        {
            return;
        }

        // Positions gained per second. Example: start 100, now 80, 10000 ms elapsed gives speed 2,
        // so 80 / 2 = 40 seconds left.
        float speed = (cntQueue * 1000) / (float)(curTick - mStartCnt);
        mLeftSec = mPosition / speed;
    }

    protected override void Tick()
    {
        base.Tick();

        if (mWaitState == WAIT_STATE.QUEUE)
        {
            mCalcCnt.IncCounter(UEGlobal.GetRealTickTime());
            if (mCalcCnt.IsFull())
            {
                mCalcCnt.Reset(false);
                CalcLeftTime();
                if (mLeftSec >= 0 && LabWaitTime != null)
                {
                    LabWaitTime.text = UIUtility.FormatCounterTime((int)mLeftSec);
                }
            }
            // The queue background is shown only while the client is in the reconnect state. It is
            // toggled only on change.
            bool enableTmpBg = (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT);
            if (null != QueueBackGround && QueueBackGround.gameObject.activeSelf != enableTmpBg)
            {
                QueueBackGround.gameObject.SetActive(enableTmpBg);
            }
        }
        else
        {
            if (mIsReconnect)
            {
                UESession s = UEGlobal.GetSession();
                if (s != null)
                {
                    if (LabLoginWaitTip != null)
                    {
                        LabLoginWaitTip.text = UEGlobal.GetString("TRY_RECONNECT_SERVER");
                    }

                    // Once full, the counter is no longer increased, so Open runs a single time
                    // per Reconnect call.
                    if (!mCntDeleyOpenSession.IsFull())
                    {
                        mCntDeleyOpenSession.IncCounter(UEGlobal.GetRealTickTime());
                        if (mCntDeleyOpenSession.IsFull())
                        {
                            s.Open();
                        }
                    }
                }
            }
            else
            {
                if (LabLoginWaitTip != null)
                {
                    LabLoginWaitTip.text = UEGlobal.GetString("TRY_CONNECT_SERVER");
                }
            }
        }
    }

    /// <summary>
    /// Cancel the queue
    /// </summary>
    void OnCancelQueue()
    {
        UESession s = UEGlobal.GetSession();
        if (s != null)
        {
            // Ends the session before closing and logging out back to the login screen.
            s.Close();
        }
        Close();
        UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.BACKLOGIN);
    }

    public override void OnClose()
    {
        base.OnClose();

        if (null != LoginLogo)
        {
            LoginLogo.mainTexture = null;
            // Clears the texture reference before releasing the asset with the same callback that
            // was registered in OnInit.
            UEUITools.ReleaseAsset(LOGIN_TEXTURE_PATH, this.OnTextureLoaded, true);
        }
    }
}
