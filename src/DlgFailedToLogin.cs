/*
 * Disconnection dialog that offers a reconnect or a return to login, switched between three states
 * by SetWaitState. In RECONNET it counts down starReconnectDelay milliseconds, shows the remaining
 * whole seconds, and then reconnects as if the button had been pressed. In RECONNETING, Reconnect
 * arms a second counter with reconnetDelay and Tick opens the session once it fills. BACK_TO_LOGIN
 * shows only the back-to-login button.
 */
using UnityEngine;
using UEngine.Protocol;
using UEngine.Entity.Enums;
using UEngine.Entity.Protocol.S2CCmd;
using UEngine.Entity.Protocol.C2SCmd;
using UEngine.Entity.Protocol.Data;

using UEngine.Entity;
using UEngine.Map;
using UEngine.Entity.Skill;
using System.Text;

class DlgFailedToLogin : DlgPanel
{
    public enum RECONNET_STATE
    {
        RECONNET,
        BACK_TO_LOGIN,
        RECONNETING
    }

    public GameObject LogOutObj;
    public UILabel DisConnnectReasonLabel;
    public GameObject CanReconnectObj;
    public UILabel ReConnectTimeLabel;
    public DlgButton ReConnnetBtn;
    public DlgButton BackTologinBtn;
    public GameObject ForloginWaitingObj;
    public UILabel LabLoginWaitTip;

    /// <summary>
    /// Written only by SetWaitState and read by Tick to pick which counter runs.
    /// </summary>
    private RECONNET_STATE mReconnectState = RECONNET_STATE.RECONNET;
    /// <summary>
    /// Milliseconds from Reconnect until session.Open; Reconnect passes it through ClampFloor with
    /// 1 before use.
    /// </summary>
    public uint reconnetDelay = 2000;
    /// <summary>
    /// Automatic reconnect countdown in milliseconds; it is copied into the counter only in OnInit.
    /// </summary>
    public uint starReconnectDelay = 5000;

    private UECounter mCntDeleyOpenSession = new UECounter();
    private UECounter mAutoStarReconnct = new UECounter();

    public void SetErrorReason(string error)
    { 
         if (DisConnnectReasonLabel != null)
         {
             DisConnnectReasonLabel.text = error; 
         }
    }

    public override void OnInit()
    {
        base.OnInit();
        if (ReConnnetBtn != null)
        {
            ReConnnetBtn.SetOnClickCallback(ReConnnetBtnOnclick);
        }

        if (BackTologinBtn != null)
        {
            BackTologinBtn.SetOnClickCallback(BackTologinBtnOnclick);
        }

        // The counter starts empty, so the countdown begins from the full delay.
        if (mAutoStarReconnct != null)
        {
            mAutoStarReconnct.period = starReconnectDelay;
            mAutoStarReconnct.Reset(false);
        }

        SetWaitState(RECONNET_STATE.RECONNET);

    }

    public void ReConnnetBtnOnclick()
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            // ReconnectTimes is zeroed before DoReconnect, so the session's retry count restarts
            // on each manual attempt.
            session.ReconnectTimes = 0;
            session.DoReconnect();
        }

        // Restarting the countdown lets the automatic retry fire again after another full delay
        // while the state is still RECONNET.
        if (mAutoStarReconnct != null)
        {
            mAutoStarReconnct.Reset(false);
        }


    }

    public void BackTologinBtnOnclick()
    {        
        //回登录时打开的
        UEGlobal.GetUIMan().CloseDialog<DlgWaitingForLogin>();
        
        // The dialog closes itself before the session returns to login.
        Close();
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.DoBackToLogin();
        }

        if (mAutoStarReconnct != null)
        {
            mAutoStarReconnct.Reset(false);
        }

    }

    public void SetWaitState(RECONNET_STATE state)
    {
        // Widgets are only toggled when all five references are set, but the state below is stored
        // either way, so Tick still follows it.
        if (LogOutObj != null && ForloginWaitingObj != null && ReConnnetBtn != null && BackTologinBtn != null && CanReconnectObj != null)
        {
            if (state == RECONNET_STATE.RECONNETING)
            {
                ForloginWaitingObj.SetActive(true);
                LogOutObj.SetActive(false);
            }
            else
            {
                ForloginWaitingObj.SetActive(false);
                LogOutObj.SetActive(true);
                if (state == RECONNET_STATE.RECONNET)
                {
                    ReConnnetBtn.Show(true);
                    BackTologinBtn.Show(false);
                    CanReconnectObj.SetActive(true);
                }
                else if (state == RECONNET_STATE.BACK_TO_LOGIN)
                {
                    // Like the back button, this state also closes the waiting-for-login dialog.
                    UEGlobal.GetUIMan().CloseDialog<DlgWaitingForLogin>();
                    ReConnnetBtn.Show(false);
                    BackTologinBtn.Show(true);
                    CanReconnectObj.SetActive(false);
                }

            }
        }
        mReconnectState = state;
    }

    //进去 等待打开
    public void Reconnect()
    {
        // Only arms the delay counter; session.Open happens later in Tick, and only while the
        // state is RECONNETING.
        BelraVex.UEMathUtil.ClampFloor(ref reconnetDelay, 1u);
        mCntDeleyOpenSession.period = reconnetDelay;
        mCntDeleyOpenSession.Reset(false);
    }
    
    protected override void Tick()
    {
        base.Tick();

        if (mReconnectState == RECONNET_STATE.RECONNETING)
        {
            UESession session = UEGlobal.GetSession();
            if (session != null)
            {
                if (LabLoginWaitTip != null)
                {
                    LabLoginWaitTip.text = UEGlobal.GetString("TRY_RECONNECT_SERVER");
                }

                // The counter stops advancing once full, so Open is called once per Reconnect.
                if (mCntDeleyOpenSession != null && !mCntDeleyOpenSession.IsFull())
                {
                    mCntDeleyOpenSession.IncCounter(UEGlobal.GetRealTickTime());
                    if (mCntDeleyOpenSession.IsFull())
                    {
                        session.Open();
                    }
                }
            }
        }

        if (mReconnectState == RECONNET_STATE.RECONNET)
        {
            if(mAutoStarReconnct != null && !mAutoStarReconnct.IsFull())
            {
                if(ReConnectTimeLabel != null)
                {
                    // Remaining seconds, truncated: with period 5000 and counter 1200, 3800 ms
                    // shows 3.
                    ReConnectTimeLabel.text = ((uint)((mAutoStarReconnct.period - mAutoStarReconnct.counter) * 0.001)).ToString();
                }
                mAutoStarReconnct.IncCounter(UEGlobal.GetRealTickTime());
                if (mAutoStarReconnct.IsFull())
                { 
                    // On expiry this acts as the reconnect button, which also restarts this
                    // countdown.
                    ReConnnetBtnOnclick();
                }            
            }
        }       
    }
}
