/*
 * Fills one cell of the role-select grid from a role record, or shows the cell as an empty slot
 * when the record is null. For a role being deleted, it shows the time left before deletion
 * completes, refreshed by Tick once per 1000 tick-time units. Clicking an empty slot switches the
 * login flow to role creation, while clicking a role selects this cell in its parent grid.
 */
using UnityEngine;

using UE = UnityEngine;
using UnityEngine.SceneManagement;

using BelraVex;
using System;

using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class DlgSelectRoleCell : DlgCreateRoleCell
{
    /// <summary>
    /// Deletion window in seconds, 7 × 24 × 3600 = 604800, added to the role's delete_time.
    /// </summary>
    public const int            ROLE_DELETE_TIME = 7*24*3600;
    
    public sbyte Status;
    public long ID;

    public UILabel _lv;
    public UILabel _deleteTime;
    public GameObject[] _noRoleObjs;
    public GameObject[] _roleObjs;
    public GameObject[] _recoverObjs;
    /// <summary>
    /// Limits UpdateDeleteTime to one refresh per period; Init sets the period to 1000.
    /// </summary>
    UECounter mCntUpdateTime = new UECounter();
    public GNET.Rpcdata.NetRoleInfo RoleInfo = null;
    
    public void Init(GNET.Rpcdata.NetRoleInfo roleInfo)
    {
        RoleInfo = roleInfo;

        if (_noRoleObjs != null)
        {
            for (int i = 0; i < _noRoleObjs.Length; i++)
            {
                if (_noRoleObjs[i] != null)
                {
                    _noRoleObjs[i].SetActive(null == roleInfo);
                }
            }
        }

        if (_roleObjs != null)
        {
            for (int i = 0; i < _roleObjs.Length; i++)
            {
                if (_roleObjs[i] != null)
                {
                    _roleObjs[i].SetActive(null != roleInfo);
                }
            }
        }

        if (null != roleInfo)
        {
            Status      = roleInfo.status;
            ID          = roleInfo.id;
            // The name label is overwritten only when rename_time is positive.
            if (_roleName != null && roleInfo.rename_time > 0)
            {
                _roleName.text = roleInfo.name.getString("UNICODE");
            }
            if (_lv != null)
            {
                _lv.text = roleInfo.level.ToString();
            }
			SetProf(roleInfo.prof, roleInfo.gender);

            for (int i = 0; i < _recoverObjs.Length; i++)
            {
                if (_recoverObjs[i] != null)
                {
                    // Recover objects show for any role that is not in normal status.
                    _recoverObjs[i].SetActive(!IsStatusNormal());
                }
            }

            mCntUpdateTime.period = 1000;
            mCntUpdateTime.Reset(false);
            // Refreshes right away so the label is correct before the first timer period ends.
            UpdateDeleteTime();
        }
    }

    void UpdateDeleteTime()
    {
        if (_deleteTime == null || RoleInfo == null)
            return;

        if (!UELogin.RoleStatus.IsStatusDeleting(RoleInfo.status))
        {
            _deleteTime.gameObject.SetActive(false);
            return;
        }

        // The label shows only while remaining time is positive; an expired window hides it.
        int remainTime = GetDeleteRemainTime(RoleInfo.delete_time);
        if (remainTime > 0)
        {
            _deleteTime.gameObject.SetActive(true);
            _deleteTime.text = UIUtility.FormatCounterTime(remainTime);
        }
        else
        {
            _deleteTime.gameObject.SetActive(false);
        }
    }


    protected override void Tick()
    {
        base.Tick();
        mCntUpdateTime.IncCounter(UEGlobal.GetGame().TickTime);
        if (mCntUpdateTime.IsFull())
        {
            UpdateDeleteTime();
            mCntUpdateTime.Reset(false);
        }
    }

    public int GetDeleteRemainTime(int deleteTime)
    {
        // For example, delete_time 1000 and a server time of 1000+604800-3600 leave 3600 seconds.
        // Past the window, the result clamps to 0.
        int remainTime = deleteTime + ROLE_DELETE_TIME - 
            UEGlobal.GetGame().GetCurServStampTime();
        return remainTime > 0 ? remainTime : 0;
    }

    public bool IsStatusNormal()
    {
        if (UELogin.RoleStatus.IsStatusNormal(RoleInfo.status))
        {
            return true;
        }
        return false;
    }

    public override void OnClickCell()
    {
        if (RoleInfo == null)
        {
            UELogin.Get().SetLoginState(UELogin.LOGIN_STATE.CREATE_ROLE);
        }
        else
        {
            ParentView.SelectCell(Index);
        }
    }
}
