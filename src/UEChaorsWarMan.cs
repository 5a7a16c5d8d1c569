/*
 * Handles registration to a solo battle instance through the team platform base class and drives
 * two delayed actions from Tick. SetSaveArean picks an area rectangle from UI data and arms the
 * save-area counter. When that counter fills, the rectangle's outline is sampled on the terrain
 * and drawn with a LineRenderer stored on the current world, which DestorylineRender later
 * removes. Callers also store a result message in gsChaosWar and set startResultDelay; once the
 * result counter fills, the result dialog opens with that message.
 */
using GNET;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEChaorsWarMan : UETeamPlatformBaseMan
{
    /// <summary>
    /// World-space center and extents of the save area, filled by SetSaveArean and passed to
    /// GetRectPointLstOnTerrain.
    /// </summary>
    public class ChaosWarInfo
    {
        public Vector3 worldCenter;
        public float length;
        public float width;
    }

    /// <summary>
    /// Register id used by CheckCanRegister and by the instance config lookup.
    /// </summary>
    public const uint CHAORS_WAR_INSTANCEID = 7250;
    public const int CHAORS_WAR_ID = 7248;
    public int todayGetItemRemain;
    public bool showSaveArenaMap;
    /// <summary>
    /// Arms the save-area counter in Tick and is cleared when that counter fires, so the outline is
    /// drawn once per arming.
    /// </summary>
    public bool showSaveArenaTick;
    /// <summary>
    /// Used only in the constructor as the save-area counter's period, in the same units as Tick's
    /// delTime; changing it later does not affect the counter.
    /// </summary>
    public int ShowInTwoMin = 170000;
    private UECounter mSaveArenaCounter;
    public bool CmdMapShowSaveArean;
    /// <summary>
    /// Arms the result counter. gsChaosWar should be set first, because the dialog is initialised
    /// with whatever it holds when the counter fires.
    /// </summary>
    public bool startResultDelay;
    public UEGSS2CChaosWarResult gsChaosWar;
    private UECounter mResultDelayCounter;
    /// <summary>
    /// Period of the result counter, applied in the constructor.
    /// </summary>
    private uint mResultDelayTime = 3000u;

    /// <summary>
    /// Both counters start reset, so the first arming waits a full period.
    /// </summary>
    public UEChaorsWarMan()
        : base(UETeamPlatformBaseMan.PlatformType.CHAORS_WAR_INSTANCE)
    {
        mSaveArenaCounter = new UECounter();
        mSaveArenaCounter.period = (uint)ShowInTwoMin;
        mSaveArenaCounter.Reset();
        
        mResultDelayCounter = new UECounter();
        mResultDelayCounter.period = mResultDelayTime;
        mResultDelayCounter.Reset();
    }
    
    #region UIGetData
    /// <summary>
    /// Null until SetSaveArean finds a matching entry; after that it keeps the last match, even if
    /// a later call finds none.
    /// </summary>
    public ChaosWarInfo mUIChaosWar
    {
        get;
        set;
    }
    #endregion

    public DYNAMIC_INSTANCE_CONFIG GetChaorsWarInstanceConfig()
    {
        DATA_TYPE datatype;
        return UEGlobal.GetDataMan().GetData(CHAORS_WAR_INSTANCEID, ID_SPACE.ID_SPACE_CONFIG, out datatype) as DYNAMIC_INSTANCE_CONFIG;
    }

    public CHAOS_WAR_CONFIG GetChaorsWarConfig()
    {
        DATA_TYPE datatype;
        return UEGlobal.GetDataMan().GetData(CHAORS_WAR_ID, ID_SPACE.ID_SPACE_CONFIG, out datatype) as CHAOS_WAR_CONFIG;
    }

    /// <summary>
    /// Relies on base.RegisterRe having created the entry for p.tid, which is used without a null
    /// check, then refreshes the battle dialog if it is open.
    /// </summary>
    public override void RegisterRe(PlatformRegister_Re p)
    {
        base.RegisterRe(p);
        RegisterInfo info = GetRegisterInfo((uint)p.tid);
        info.type = ClientPlatformType.CHAORS_WAR_INSTANCE;
        DlgChaosBattle dlg = UEGlobal.GetUIMan().GetDialog<DlgChaosBattle>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }
    }

    /// <summary>
    /// Member errors name the role from p.err_role; every other code goes through the generic net
    /// error text.
    /// </summary>
    public override void ReceiveError(PlatformRegister_Re p)
    {
        base.ReceiveError(p);
        switch (p.retcode)
        {
            case ET.ERR.ERR_ARENA_MEMBER_TOO_OLD_OF_ROLE:
                {
                    string name = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("ARENA_MEMBER_FAILED"), name),  DlgTipMan.MessageType.ERROR);
                    break;
                }
            case ET.ERR.ERR_ARENA_MEMBER_OFFLINE:
                {
                    string name = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(name + UEGlobal.GetString("ROLE_NOT_IN_LINE"),  DlgTipMan.MessageType.ERROR);
                    break;
                }

            case ET.ERR.ERR_ARENA_MIN_LEVEL:
                {
                    UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                    break;
                }
            default:
                UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                break;
        }
    }

    /// <summary>
    /// Reads only the first entry; an empty list means UnRegister.
    /// </summary>
    public TeamPlatform_STATE GetChaorsWarState()
    {
        if (RegisterInfoList.Count == 0)
        {
            return TeamPlatform_STATE.UnRegister;
        }
        return RegisterInfoList[0].state;
    }

    /// <summary>
    /// Fails when the function switch is closed or when the host is in any team. A missing dungeon
    /// object lets the check pass, while a dungeon rule failure returns false without a message
    /// here.
    /// </summary>
    public bool CheckCanRegister()
    {
        bool bSwitch = UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CHAOS_WAR);
        if (!bSwitch)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAOS_WAR_SWITCH_CLOSE"),  DlgTipMan.MessageType.ERROR);
            return false;
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.Team != null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAOS_WAR_TEAM_REGISTE_ERRO"),  DlgTipMan.MessageType.ERROR);
            return false;
        }

        UEDungeon dungeone = UEGlobal.GetDungeon();
        if (dungeone != null && dungeone.CheckRegister(CHAORS_WAR_INSTANCEID) != (uint)ET.ERR.SUCCESS)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// After the base cancel handling, refreshes the battle dialog and the team waiting dialog
    /// whatever the tid.
    /// </summary>
    protected override void DungeonCancel(uint tid, bool isRegist)
    {
        base.DungeonCancel(tid, isRegist);

        DlgChaosBattle dlg = UEGlobal.GetUIMan().GetDialog<DlgChaosBattle>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }

        DlgTeamWaiting teamWait = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (teamWait != null)
        {
            teamWait.UpdateTeamInfo();
        }
    }

    /// <summary>
    /// Each counter advances only while its flag is set; when it fills, it is reset and its flag
    /// cleared, so each action fires once per arming. If either counter were null, neither would
    /// advance.
    /// </summary>
    public override void Tick(uint delTime)
    {
        base.Tick(delTime);

        if (mSaveArenaCounter != null && mResultDelayCounter != null)
        {
            #region SaveArenaCounter
            if (showSaveArenaTick)
            {
                mSaveArenaCounter.IncCounter(delTime);
                if (mSaveArenaCounter.IsFull())
                {
                    mSaveArenaCounter.Reset();
                    showSaveArenaTick = false;
                    showSaveArenaMap = true;
                    // Nothing is drawn while SetSaveArean has not set mUIChaosWar.
                    WorldDrawSaveLine();
                }
            }
            #endregion

            #region ResultDelayCounter
            if (startResultDelay)
            {
                mResultDelayCounter.IncCounter(delTime);
                if (mResultDelayCounter.IsFull())
                {
                    mResultDelayCounter.Reset();
                    startResultDelay = false;
                    DlgChaosBattleResult mDlg =  UEGlobal.GetUIMan().OpenDialog<DlgChaosBattleResult>();
                    // The dialog opens even without a stored result; Init runs only when both the
                    // dialog and gsChaosWar exist.
                    if(mDlg != null  && gsChaosWar != null)
                    {
                        mDlg.Init(gsChaosWar);
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Samples the rectangle outline on the terrain and raises each point by 0.1 on y, so the line
    /// sits just above the ground, before passing the list to DrawChaosWarLine.
    /// </summary>
    public void WorldDrawSaveLine()
    {
        UEWorld cur_world = UEGlobal.GetCurWorld();
        if (cur_world != null && mUIChaosWar != null)
        {
            List<Vector3> vecList = cur_world.GetRectPointLstOnTerrain(mUIChaosWar.worldCenter, mUIChaosWar.length, mUIChaosWar.width);
            for (int i = 0; i < vecList.Count; i++)
            {
                vecList[i] = new Vector3(vecList[i].x, vecList[i].y + 0.1f, vecList[i].z);
            }
            DrawChaosWarLine(vecList);
        }
    }

    /// <summary>
    /// Arms the counter through the global manager, then scans the UI list without stopping, so the
    /// last entry whose param equals id wins.
    /// </summary>
    public void SetSaveArean(int id)
    {
        if(UEGlobal.GetChaorsWarMan() != null)
        {
            UEGlobal.GetChaorsWarMan().showSaveArenaTick = true;
        }
        List<UIDataChaosWar> lstData = UIDataUtil.GetLstChaosWar();
        if (lstData != null)
        {
            for (int i = 0; i < lstData.Count; i++)
            {
                if (lstData[i].param == id)
                {
                    mUIChaosWar = new ChaosWarInfo();
                    mUIChaosWar.worldCenter = new Vector3(lstData[i].x, lstData[i].y, lstData[i].z);
                    mUIChaosWar.length = lstData[i].width;
                    mUIChaosWar.width = lstData[i].length;
                }
            }
        }
    }
    /// <summary>
    /// Static teardown that clears the vertices, destroys the renderer's GameObject and nulls the
    /// world field, so the next CreateLineRender builds a fresh one.
    /// </summary>
    public static void DestorylineRender()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (world == null || world.lineRender == null)
        {
            return;
        }
        if (world.lineRender != null)
        {
            world.lineRender.SetVertexCount(0);
            UEMonoTools.Destroy(world.lineRender.gameObject);
            world.lineRender = null;
        }
    }

    /// <summary>
    /// Reuses the world's existing renderer if there is one, resizes it to the point count and sets
    /// the positions in list order.
    /// </summary>
    private void DrawChaosWarLine(List<Vector3> vectors)
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (world == null)
        {
            return;
        }
        world.lineRender = CreateLineRender();
        world.lineRender.SetVertexCount(vectors.Count);
        for (int i = 0; i < vectors.Count; i++)
        {
            world.lineRender.SetPosition(i, vectors[i]);
        }        
    }

    /// <summary>
    /// Builds a renderer only when the world has none: a new GameObject, its LineRenderer or a
    /// newly added one, an additive effect material, and green color with 0.08 width at both ends.
    /// An existing renderer is returned unchanged.
    /// </summary>
    private LineRenderer CreateLineRender()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (world == null)
        {
            return null;
        }
        if (null == world.lineRender)
        {
            GameObject tlinerender = BelraVex.UEGameObjectUtil.NewGameObject("tlinerender");
            world.lineRender = tlinerender.GetComponent<LineRenderer>();
            if (null == world.lineRender)
            {
                world.lineRender = tlinerender.AddComponent<LineRenderer>();
            }
            world.lineRender.material = new Material(Shader.Find("UE/Effect/Effect_additive"));
            world.lineRender.SetColors(Color.green, Color.green);
            world.lineRender.SetWidth(0.08f, 0.08f);
        }
        return world.lineRender;
    }

    /// <summary>
    /// A tid of 0 is replaced by the first registered instance id before the base handler runs;
    /// with no registration it stays 0.
    /// </summary>
    public override void RegisterCancelRe(PlatformCancel_Re re)
    {
        if (re.tid == 0 && RegisterInfoList.Count > 0)
        {
            re.tid = (int)RegisterInfoList[0].instanceId;
        }
        base.RegisterCancelRe(re);

    }
}
