/*
 * Drives a dialog viewport that shows two 3D portraits, one on each side, and highlights the side
 * that is speaking. LoadModel turns a path ID into a model path, records the current side and
 * calls DoLoadModel to keep or replace that side's model, then grays the other side. A pathID of
 * -1 selects a demo copy of the host player and a positive ID selects an NPC model. A newly placed
 * model starts hidden and sets its side's wait flag; Tick advances both models each frame and,
 * once resources are ready, shows the model and grays it if its side is not current. OnDisable and
 * OnClose empty both slots through CleanData.
 */
using System;
using UnityEngine;
using ProtoTable;
using Utility;
using Config;

public class DlgFSViewPort : Dlg3DViewPort
{

    /// <summary>
    /// Anchors the left and right models are parented to; each model is snapped to the anchor's
    /// local origin, identity rotation and unit scale.
    /// </summary>
    public Transform leftModel;
    public Transform rightModel;

    /// <summary>
    /// Model held in each slot: a UENPC, a UEDemoPlayer, or null when empty.
    /// </summary>
    private UEObject modelLeft;
    private UEObject modelRight;

    /// <summary>
    /// Set when a new model is placed in the slot, and cleared by Tick once that model's resources
    /// are ready and it has been shown.
    /// </summary>
    private bool waitLeftCallBack = false;
    private bool waitRightCallBack = false;

    /// <summary>
    /// Side of the last LoadModel call; Tick grays a newly ready model when its side differs from
    /// this.
    /// </summary>
    private TALK_PROC.ModelDirType curDirType = TALK_PROC.ModelDirType.LEFT;

    protected override void OnEnable()
    {
        base.OnEnable();
  
        // The 3D viewport camera belongs to DlgRoot, so it is reset and configured here, then
        // reset and hidden again in OnDisable.
        DlgRoot.Instance.Reset3DViewCam();

        DlgRoot.Instance.Camera3DViewport.cullingMask = 8705;
        // Orthographic size is half the view height, so 1.0 gives a view two world units tall at
        // any distance.
        DlgRoot.Instance.Camera3DViewport.orthographic = true;
        DlgRoot.Instance.Camera3DViewport.orthographicSize = 1.0f;
        DlgRoot.Instance.Camera3DViewport.gameObject.SetActive(true);

        InitViewPort();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // CleanData nulls each slot after disposing it, so running it from both OnClose and
        // OnDisable does no double release.
        CleanData();
        DlgRoot.Instance.Reset3DViewCam();
        DlgRoot.Instance.Camera3DViewport.gameObject.SetActive(false);
    }

    public override void OnClose()
    {
        base.OnClose();
        CleanData();
    }

    /// <summary>
    /// A pathID of -1 loads the host player's demo model and a positive ID loads an NPC model. Zero
    /// or another negative ID reaches DoLoadModel without changing any model, but still updates
    /// curDirType and the gray effects.
    /// </summary>
    public void LoadModel(int pathID, TALK_PROC.ModelDirType dirType)
    {
        string path = string.Empty;

        if (pathID > 0)
        {
            path = UEGlobal.GetDataMan().GetPathByID((uint)pathID);
            // An ID with no path returns before curDirType changes, so the previous speaker stays
            // highlighted.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
        }

        curDirType = dirType;

        if(dirType == TALK_PROC.ModelDirType.LEFT)
        {
            DoLoadModel(ref modelLeft, pathID, path, dirType);

            // The other side is grayed and the speaking side un-grayed; Tick also grays a
            // late-loading model if its side is no longer current.
            if(modelRight != null)
            {
                modelRight.SetGrayEffect(true);
            }

            if(modelLeft != null)
            {
                modelLeft.SetGrayEffect(false);
            }
        }
        else
        {
            DoLoadModel(ref modelRight, pathID, path, dirType);

            if(modelLeft != null)
            {
                modelLeft.SetGrayEffect(true);
            }

            if (modelRight != null)
            {
                modelRight.SetGrayEffect(false);
            }
        }        
                
    }

    /// <summary>
    /// modelPlayer is passed by ref so the chosen slot field is replaced in place. An existing
    /// model is kept when it matches: any demo player for -1, or an NPC whose active entity's
    /// PathName equals path. Otherwise the old model is disposed and a new hidden one created, and
    /// needLoad then parents it under the side's anchor and sets the wait flag.
    /// </summary>
    void DoLoadModel(ref UEObject modelPlayer, int pathID, string path, TALK_PROC.ModelDirType dirType)
    {       
        bool needLoad = false;
        if (pathID == -1)
        {
            UEHostPlayer player = UEGlobal.GetHostPlayer();
            if (player != null)
            {
                if (modelPlayer == null)
                {
                    needLoad = true;
                }
                else
                {                    
                    // An existing demo player is kept as is; its appearance is not compared with
                    // the host player's.
                    if ((modelPlayer as UEDemoPlayer) == null)
                    {
                        needLoad = true;
                    }
                }

                if (needLoad)
                {
                    if (modelPlayer != null)
                    {
                        modelPlayer.Release();
                        modelPlayer = null;
                    }

                    if (UEGlobal.GetDemoPlayerMan() != null)
                    {
                        // Demo player 20 is reused only if its resources are complete; otherwise a
                        // new one is built from the host player's profession, gender, skin, first
                        // equip slot, effect level and horcrux ID.
                        UEDemoPlayer demoPlayer = UEGlobal.GetDemoPlayerMan().GetDemoPlayer(20);
                        if ((demoPlayer == null) || (!demoPlayer.IsResComplete()))
                        {
                            DemoPlayerInfo info = new DemoPlayerInfo();
                            info.pid = 20;
                            info.profession = player.Profession;
                            info.gender = player.Gender;
                            info.skinId = player.SkinID;
                            info.weaponId = player.Equips[0];
                            info.effectLvl = player.ServerEffectLvl;
                            info.horcruxId = player.HorcruxId;

                            // When CanLoadUIModel refuses, demoPlayer stays null or stays the
                            // incomplete one from the manager.
                            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MISC_FULL_SCREEN))
                            {
                                demoPlayer = UEGlobal.GetDemoPlayerMan().CreateDemoPlayer(info);
                            }
                        }

                        if (demoPlayer != null)
                        {
                            // Kept hidden until Tick sees its entity resources ready.
                            demoPlayer.Visible = false;
                            modelPlayer = demoPlayer;
                        }
                    }
                }
            }
        }
        else if (pathID > 0)
        {
            if (modelPlayer == null)
            {
                needLoad = true;
            }
            else
            {
                UENPC npc = modelPlayer as UENPC;
                if (npc == null)
                {
                    needLoad = true;
                }
                else
                {
                    // A missing active entity, an empty PathName or a different path each force a
                    // reload.
                    if (npc.GetActiveEntity(false) == null || string.IsNullOrEmpty(npc.GetActiveEntity(false).PathName) || !npc.GetActiveEntity(false).PathName.Equals(path))
                    {
                        needLoad = true;
                    }
                }
            }

            if (needLoad)
            {
                if (modelPlayer != null)
                {
                    // A demo player is not released but detached, hidden and handed back to the
                    // demo player manager with SetChild; any other model is released.
                    if(modelPlayer is UEDemoPlayer)
                    {
                        UEDemoPlayer demoPlayer = modelPlayer as UEDemoPlayer;
                        demoPlayer.ObjTransform.parent = null;
                        demoPlayer.Visible = false;
                        if (UEGlobal.GetDemoPlayerMan() != null)
                        {
                            UEGlobal.GetDemoPlayerMan().SetChild(demoPlayer);
                        }                        
                    }
                    else
                    {
                        modelPlayer.Release();
                    }

                    modelPlayer = null;

                }

                // The NPC wrapper is created even if CanLoadUIModel refuses; Tick only advances it
                // once GetActiveEntity returns an entity.
                UENPC UINpc = new UENPC(null);

                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MISC_FULL_SCREEN))
                {
                    UINpc.LoadNPCModel(path, BelraVex.LOADPRIORITY.HIGH, true);
                }
                UINpc.Visible = false;
                modelPlayer = UINpc;
            }
        }
        
        // needLoad is true only when a new model was put in the slot, so an already matching model
        // is not re-parented or hidden again.
        if(needLoad)
        {
            if (dirType == TALK_PROC.ModelDirType.LEFT)
            {
                waitLeftCallBack = true;             
                if (modelPlayer != null)
                {
                    // Placement comes entirely from the leftModel anchor.
                    modelPlayer.ObjTransform.parent = leftModel;
                    modelPlayer.ObjTransform.localPosition = Vector3.zero;
                    modelPlayer.ObjTransform.localRotation = Quaternion.identity;
                    modelPlayer.ObjTransform.localScale = Vector3.one;
                }
            }
            else
            {
                waitRightCallBack = true;                
                if (modelPlayer != null)
                {
                    modelPlayer.ObjTransform.parent = rightModel;
                    modelPlayer.ObjTransform.localPosition = Vector3.zero;
                    modelPlayer.ObjTransform.localRotation = Quaternion.identity;
                    modelPlayer.ObjTransform.localScale = Vector3.one;                 
                }                
            }
            
        }
    }

    /// <summary>
    /// Empties both slots the same way DoLoadModel discards a model: demo players go back to the
    /// manager and all others are released.
    /// </summary>
    void CleanData()
    {
        if (modelLeft != null)
        {
            if (modelLeft is UEDemoPlayer)
            {
                UEDemoPlayer demoPlayer = modelLeft as UEDemoPlayer;
                demoPlayer.ObjTransform.parent = null;
                demoPlayer.Visible = false;
                if (UEGlobal.GetDemoPlayerMan() != null)
                {
                    UEGlobal.GetDemoPlayerMan().SetChild(demoPlayer);
                }
            }
            else
            {
                modelLeft.Release();
            }

            modelLeft = null;
        }

        if (modelRight != null)
        {
            if (modelRight is UEDemoPlayer)
            {
                UEDemoPlayer demoPlayer = modelRight as UEDemoPlayer;
                demoPlayer.ObjTransform.parent = null;
                demoPlayer.Visible = false;
                if (UEGlobal.GetDemoPlayerMan() != null)
                {
                    UEGlobal.GetDemoPlayerMan().SetChild(demoPlayer);
                }
            }
            else
            {
                modelRight.Release();
            }

            modelRight = null;
        }
    }

    /// <summary>
    /// For an NPC slot, Tick passes the elapsed milliseconds (deltaTime 0.016 s gives 16) and
    /// updates its entity; a demo player only gets PlayerEntity.Update. When a slot's wait flag is
    /// set and resources are ready, the model is shown, grayed if the other side is current, and an
    /// NPC starts its stand action. The flag is then cleared, so this runs once per load.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if(modelLeft != null)
        {
            UENPC UINpc = modelLeft as UENPC;
            if (UINpc != null && UINpc.GetActiveEntity(false) != null)
            {
                
                UINpc.Tick((uint)(Time.deltaTime * 1000));
                UINpc.GetActiveEntity(false).Update();

                if (waitLeftCallBack && UINpc.ResReady)
                {
                    // curDirType is read when resources become ready, so a side change during
                    // loading is taken into account.
                    if (curDirType == TALK_PROC.ModelDirType.RIGHT)
                    {
                        UINpc.SetGrayEffect(true);
                    }
                    UINpc.Visible = true;
                    UINpc.PlayAction(UENPCDef.NPC_ACTION.ACT_STAND, false);
                    waitLeftCallBack = false;
                }
            }
            else
            {
                // Reached for a demo player, or for an NPC without an active entity yet, in which
                // case the cast gives null and nothing runs.
                UEDemoPlayer demoPlayer = modelLeft as UEDemoPlayer;

                if (demoPlayer != null && demoPlayer.PlayerEntity != null)
                {
                    demoPlayer.PlayerEntity.Update();
                    
                    // A demo player counts as ready when its ENTITY model type is ready; unlike an
                    // NPC, no action is played.
                    if (waitLeftCallBack && demoPlayer.IsResReady(BelraVex.UEMODEL_TYPE.ENTITY))
                    {
                        if (curDirType == TALK_PROC.ModelDirType.RIGHT)
                        {
                            demoPlayer.SetGrayEffect(true);
                        }

                        demoPlayer.Visible = true;
                        waitLeftCallBack = false;
                    }
                }

            }

        }

        // Same as the left slot, with LEFT and RIGHT swapped.
        if (modelRight != null)
        {
            UENPC UINpc = modelRight as UENPC;
            if (UINpc != null && UINpc.GetActiveEntity(false) != null)
            {
                UINpc.Tick((uint)(Time.deltaTime * 1000));
                UINpc.GetActiveEntity(false).Update();

                if (waitRightCallBack && UINpc.ResReady)
                {
                    if (curDirType == TALK_PROC.ModelDirType.LEFT)
                    {
                        UINpc.SetGrayEffect(true);
                    }

                    UINpc.Visible = true;
                    UINpc.PlayAction(UENPCDef.NPC_ACTION.ACT_STAND, false);
                    waitRightCallBack = false;
                }
            }
            else
            {
                UEDemoPlayer demoPlayer = modelRight as UEDemoPlayer;

                if (demoPlayer != null && demoPlayer.PlayerEntity != null)
                {
                    demoPlayer.PlayerEntity.Update();
                    
                    if (waitRightCallBack && demoPlayer.IsResReady(BelraVex.UEMODEL_TYPE.ENTITY))
                    {
                        if (curDirType == TALK_PROC.ModelDirType.LEFT)
                        {
                            demoPlayer.SetGrayEffect(true);
                        }

                        demoPlayer.Visible = true;
                        waitRightCallBack = false;
                    }
                }
            }
        }
    }

}
