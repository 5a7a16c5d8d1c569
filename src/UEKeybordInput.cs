using UnityEngine;
using UEDEFINE;

/// <summary>
/// 监控键盘输入事件
/// </summary>
public class UEKeybordInput
{
    Vector2 moveVec = new Vector2();
    public UEKeybordInput()
    {
    }

    //处理键盘输入事件
    public void Tick(uint deltime)
    {
       
        if(Input.GetKeyDown(KeyCode.Tab))
        {
            UEGameRun gameRun = UEGlobal.GetGameRun();
            if (gameRun != null)
            {
                gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_MOVE_TARGET));
            }
        }

        bool bFreeCtrl = false;
        // free camera control
        if (UEGlobal.GetCamCtrlMan() != null)
        {
            if (UEGlobal.GetCamCtrlMan().GetCurCtrlAsFree() != null)
            {
                {
                    uint mask_ = 0;
                    if (Input.GetKey(KeyCode.W))
                    {
                        mask_ |= 1; 
                    }
                    else if (Input.GetKey(KeyCode.S))
                    {
                        mask_ |= 2; 
                    }


                    if (Input.GetKey(KeyCode.A))
                    {
                        mask_ |= 4;
                    }
                    else if (Input.GetKey(KeyCode.D))
                    {
                        mask_ |= 8;
                    }


                    if (Input.GetKey(KeyCode.E))
                    {
                        mask_ |= 16;
                    }
                    else if (Input.GetKey(KeyCode.C))
                    {
                        mask_ |= 32;
                    }
                    UEGameRun gameRun = UEGlobal.GetGameRun();
                    if (gameRun != null)
                    {
                        gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_FREE_CAMERA_CONTROL), 0, (int)mask_, 0);
                    }
                }
                bFreeCtrl = true;
            }

        }

        if (bFreeCtrl)
        { }
        else
        {
            if (CanMove())
            {
            
                if (UnityEngine.Input.GetKey(KeyCode.W))
                {
                    if (moveVec.y == 0f)
                    {
                        moveVec.y = 1f;
                    }
                }
                else
                {
                    if (moveVec.y == 1f)
                    {
                        moveVec.y = 0f;
                    }
                }


                if (UnityEngine.Input.GetKey(KeyCode.S))
                {
                    if (moveVec.y == 0f)
                    {
                        moveVec.y = -1f;
                    }
                }
                else
                {
                    if (moveVec.y == -1f)
                    {
                        moveVec.y = 0f;
                    }
                }


                if (UnityEngine.Input.GetKey(KeyCode.A))
                {
                    if (moveVec.x == 0f)
                    {
                        moveVec.x = -1f;
                    }
                }
                else
                {
                    if (moveVec.x == -1f)
                    {
                        moveVec.x = 0f;
                    }
                }


                if (UnityEngine.Input.GetKey(KeyCode.D))
                {
                    if (moveVec.x == 0f)
                    {
                        moveVec.x = 1f;
                    }
                }
                else
                {
                    if (moveVec.x == 1f)
                    {
                        moveVec.x = 0f;
                    }
                }

                if (moveVec != Vector2.zero)
                {
                    UEGlobal.GetGameRun().InputHandler.PushMove(moveVec.x, moveVec.y);
                }
            }
        }
    }

    bool CanMove()
    {
        if (UEMainFrame.Get() == null)
        {
            return false;
        }
        if (UEMainFrame.Get().ClientState != UEMainFrame.CLIENT_STATE.GAMEGAME)
        {
            return false;
        }
        if (UEGlobal.GetHostPlayer() == null)
        {
            return false;
        }
        if (!UEMainFrame.Get().AppFocused)
        {
            return false;
        }

#if !UNITY_IOS
        UEPKWatchMan pkWatchMan = UEGlobal.GetPKWatchMan();
        if (pkWatchMan == null || !pkWatchMan.PKWatchOn)
        {  // 观战，盲操的时候该逻辑无效
            DlgJoystick dialog = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
            if (dialog == null || !dialog.IsShow())
            { // 摇杆没显示就无法操作
                return false;
            }
        }
#endif
        DlgConsole dlgConsole = UEGlobal.GetUIMan().GetDialog<DlgConsole>();
        if (dlgConsole != null && dlgConsole.IsShow() && dlgConsole.input.isSelected)
        {
            return false;
        }
        return true;
    }
}
