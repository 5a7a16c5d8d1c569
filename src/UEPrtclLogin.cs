/*
 * Drives the client side of login from the server's challenge to entering the game. Challenge is
 * answered with a Response. KeyExchange is set up and echoed, followed at once by a RoleList
 * request, and RoleList_Re moves the net manager to role select and gives the roles to UELogin.
 * Create, delete and undo-delete replies update UELogin's role infos. SelectRole_Re moves the net
 * manager to data exchange and starts entering the game, and a half logout goes back to role
 * select.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GNET;
using GNET.Common;
using GNET.Rpcdata;
using BelraVex;

/// <summary>
/// Login protocols: the challenge and the key exchange, then the role list and the replies to
/// the role requests of role select.
/// </summary>
public class UEPrtclLogin
{
    // the server's challenge: answer with the account and the keyed hash of its nonce
    private static int On_Protocol_Challenge(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        // A hard cast, so a protocol of another type throws instead of yielding null.
        Challenge challenge = (Challenge)protocol;

        session.DoOvertimeCheck(false, UESession.OvertimeCheck.OT_CHALLENGE, 0);
        Response res = new Response();
        session.NetManager.SetupResponse(ref res, session.AccountName, session.Password, challenge.nonce);
        session.SendNetData(res);
        return 0;
    }

    // the server's key: set both securities, send our nonce back, then ask for the roles
    private static int On_Protocol_KeyExchange(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        KeyExchange kexg = (KeyExchange)protocol;
        UELogin login = UELogin.Get();

        // The received KeyExchange is filled in by reference and sent back. osKey and isKey are
        // passed by reference, so the setup writes into UELogin's fields.
        session.NetManager.SetupKeyExchange(ref kexg, ref login.osKey, ref login.isKey);
        session.SendNetData(kexg);
        // The role list is requested right after the key exchange, with no reply awaited in
        // between.
        session.SendNetData(new RoleList());
        return 0;
    }

    private static int On_Protocol_RoleList_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        RoleList_Re re = (RoleList_Re)protocol;
        // The login wait ends before the retcode check, so a failure ends it too. On failure the
        // net state stays as it was.
        UELogin.Get().EndLoginWait();
        if (re.retcode != (int)NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError((NET_ERROR)re.retcode, true);
            return 0;
        }

        session.NetManager.ChangeState(session.NetManager.session, StateDef.State_SelectRoleClient);
        // The roles are copied into a new list, so UELogin does not hold the reply's collection.
        // An empty reply gives an empty list.
        List<NetRoleInfo> roles = new List<NetRoleInfo>();
        for (int i = 0; i < re.roles.Count; i++)
        {
            roles.Add(re.roles[i]);
        }
        UELogin.Get().SetRoleInfos(roles);
        return 0;
    }

    private static int On_Protocol_CreateRole_Re(Protocol protocol)
    {
        CreateRole_Re re = (CreateRole_Re)protocol;
        // Needs no session. A failure shows a message box and leaves the role infos unchanged.
        UELogin.Get().EndLoginWait();
        if (re.retcode != (int)NET_ERROR.ERR_SUCCESS)
        {
            ShowRoleError(re.retcode);
            return 0;
        }
        UELogin.Get().UpdateRoleInfo(re.roleinfo);
        return 0;
    }

    private static int On_Protocol_DeleteRole_Re(Protocol protocol)
    {
        DeleteRole_Re re = (DeleteRole_Re)protocol;
        // Unlike create and select, this reply does not end the login wait.
        if (re.retcode != (int)NET_ERROR.ERR_SUCCESS)
        {
            ShowRoleError(re.retcode);
            return 0;
        }
        NetRoleInfo role = UELogin.Get().GetRoleInfo(re.roleid);
        // An unknown role id changes nothing. A known one is marked as deleting with the server's
        // delete time.
        if (role != null)
        {
            role.status = UELogin.RoleStatus.STATUS_DELETING;
            role.delete_time = re.delete_time;
            UELogin.Get().UpdateRoleInfo(role);
        }
        return 0;
    }

    private static int On_Protocol_UndoDeleteRole_Re(Protocol protocol)
    {
        UndoDeleteRole_Re re = (UndoDeleteRole_Re)protocol;
        if (re.retcode != (int)NET_ERROR.ERR_SUCCESS)
        {
            ShowRoleError(re.retcode);
            return 0;
        }
        NetRoleInfo role = UELogin.Get().GetRoleInfo(re.roleid);
        if (role != null)
        {
            role.status = UELogin.RoleStatus.STATUS_NORMAL;
            role.delete_time = 0;
            UELogin.Get().UpdateRoleInfo(role);
        }
        return 0;
    }

    // the role may enter: the link carries game data from now on
    private static int On_Protocol_SelectRole_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        SelectRole_Re re = (SelectRole_Re)protocol;
        UELogin.Get().EndLoginWait();
        if (re.retcode != (int)NET_ERROR.ERR_SUCCESS)
        {
            ShowRoleError(re.retcode);
            return 0;
        }
        // CharacterID is set before the net state changes and before OnEnterGame runs.
        session.CharacterID = re.roleid;
        session.NetManager.ChangeState(session.NetManager.session, StateDef.State_DataExchgClient);
        session.DoOvertimeCheck(true, UESession.OvertimeCheck.OT_ENTERGAME, 20000);
        UELogin.Get().OnEnterGame();
        return 0;
    }

    // a half logout keeps the link: back to role select with a fresh role list
    private static int On_Protocol_PlayerLogout_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        PlayerLogout_Re re = (PlayerLogout_Re)protocol;
        // Only a half logout is handled; any other type returns 0 and does nothing else.
        if (re.type == LogoutType.HALF)
        {
            // The logout runs first, then the net state goes back to role select, and only then is
            // a fresh role list requested.
            UEGlobal.LogOut(UENetDef.LOGOUT_TYPE.LOGOUT_HALF);
            session.NetManager.ChangeState(session.NetManager.session, StateDef.State_SelectRoleClient);
            session.SendNetData(new RoleList());
        }
        return 0;
    }

    private static void ShowRoleError(int retcode)
    {
        // Shows an OK-only box with the error text, an empty second string and no callbacks.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetNetErrorMsg((NET_ERROR)retcode), string.Empty, null, null, null, null);
    }

    public static void RegisterPrtclLogin(ProtocolHandler handler)
    {
        // A null handler registers nothing.
        if (null == handler)
            return;

        // login protocols come while the client logs in, or reconnects to the game
        int state = PrtclState.LOGIN | PrtclState.GAME;
        handler.RegisterHandler(Challenge.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_Challenge), state));
        handler.RegisterHandler(KeyExchange.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_KeyExchange), state));
        handler.RegisterHandler(RoleList_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_RoleList_Re), state));
        handler.RegisterHandler(CreateRole_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_CreateRole_Re), state));
        handler.RegisterHandler(DeleteRole_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_DeleteRole_Re), state));
        handler.RegisterHandler(UndoDeleteRole_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_UndoDeleteRole_Re), state));
        handler.RegisterHandler(SelectRole_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_SelectRole_Re), state));
        handler.RegisterHandler(PlayerLogout_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_PlayerLogout_Re), state));
    }
}
