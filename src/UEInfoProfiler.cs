/*
 * Draws a two-column debug overlay with Unity's immediate-mode GUI, showing screen, camera,
 * host-player, target, level-load and buff state. OnGUI builds each block as a multi-line string
 * and draws it with GUI.Label at the shared cursor UEProfiler.mCurDispPosX/Y. It then moves that
 * cursor, so the next block, or the next profiler UEProfiler draws, starts below it. The helper
 * methods turn actor entities into text: the active channel's current action, every action channel
 * with its queued actions, and animation motion states. Blocks for absent objects are skipped, so
 * the layout closes up when there is no camera, host player or target.
 */
using UnityEngine;
using System.Collections.Generic;

public class UEInfoProfiler : UEProfilerBase
{
    /// <summary>
    /// Label height, in lines, given to the action-and-animation blocks in the second column,
    /// whatever their real length.
    /// </summary>
    private const int msgCount = 10;
    public UEInfoProfiler()
        : base()
    {
    }

    /// <summary>
    /// Runs on every GUI event while Show is set. The left column stacks the screen, camera, host,
    /// target and level-load blocks. The cursor then moves one column right and back to the top for
    /// the host action, target action and buff blocks.
    /// </summary>
    public override void OnGUI()
    {
        int num = 0;
        // A new style is built on every call, and its red text colour holds for every block until
        // the buff block switches to white.
        GUIStyle givenStyle = new GUIStyle();
        givenStyle.fontSize = UEProfiler.GetFontSize();
        givenStyle.alignment = TextAnchor.UpperLeft;
        givenStyle.normal.textColor = Color.red;

        string info = "ScreenInfo:\n";

        info += "height: " + Screen.height + "\n";
        info += "width: " + Screen.width + "\n";
        info += "dpi: " + Screen.dpi + "\n";
        info += "scale: " + UEMainFrame.Get().ScreenScale + "\n";
        // Checks the current world for null as the camera block does, so this line shows null
        // when no world exists.
        info += "GetCurWorldInstanceID: " + (UEGlobal.GetCurWorld() != null ? UEGlobal.GetCurWorld().InstanceID.ToString() : "null") + "\n";
        // A header plus five values makes six lines. With a 20-pixel line height the label is 120
        // pixels tall and the cursor moves down 140, which leaves one blank line before the next
        // block.
        num = 6;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
            info, givenStyle);
        UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);


        Camera camera = BelraVex.BelraVexRoot.UECamera.Camera;
        // The camera block needs the camera, the world (for ground height) and the game (for
        // server time). If any of them is missing, the block is skipped and takes no space.
        if (camera != null && UEGlobal.GetCurWorld() != null && UEGlobal.GetGame() != null)
        {
            Vector3 campos = camera.transform.position;
            float groundheight = UEGlobal.GetCurWorld().GetGroundHeight(campos);
            info = "CameraInfo:\n";
            info += "campos: (" + campos.ToString("f4") + ")\n";
            info += "groundheight: " + groundheight.ToString("f4") + "\n";
            info += "Server Time:" + UEGlobal.GetGame().GetServLocalTime().ToString() + "\n";
            // The header, position, ground height and server time lines.
            num = 4;
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
                info, givenStyle);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
        }

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            info = "HostInfo:\n";
            info += "speed: " + host.GetMoveSpeed() + "\n";
            info += "prepare fighting: " + host.PrepareFighting + "\n";
            info += "fighting: " + host.Fighting + "\n";
            info += "action:" + GetEntityActionInfo(host.PlayerEntity) + "\n";
            // A header and four values; the mount line below adds one more only when the mount
            // entity yields action text.
            num = 5;
            string hostMountInfo = GetEntityActionInfo(host.MountEntity);
            // GetEntityActionInfo returns an empty string for a null or unloaded entity, so a
            // player without a loaded mount gets no mountaction line.
            if (!string.IsNullOrEmpty(hostMountInfo))
            {
                info += "mountaction:" + hostMountInfo + "\n";
                num++;
            }

            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
                info, givenStyle);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
        }

        UEObject target = UEGlobal.GetHostPlayerTarget();
        if (target != null)
        {
            info = "CurTarget:\n";
            info += "pos: " + target.GetPos() + "\n";
            info += "server pos: " + target.GetServerPos() + "\n";
            // The distance between the locally shown position and the last server position; for
            // example, (0,0,0) against (3,4,0) gives 5.
            info += "offset: " + Vector3.Distance(target.GetPos(), target.GetServerPos()) + "\n";

            // Counts the header and the three position lines, plus the action and speed lines
            // added below for a player or NPC target.
            num = 6;
            UEElsePlayer otherP = target as UEElsePlayer;
            if (otherP != null)
            {
                info += "action:" + GetEntityActionInfo(otherP.PlayerEntity) + "\n";
                string mountEntityInfo = GetEntityActionInfo(otherP.MountEntity);
                if (!string.IsNullOrEmpty(mountEntityInfo))
                {
                    info += "mountaction:" + mountEntityInfo + "\n";
                    num++;
                }

                float speed = otherP.MoveInfo.Speed;
                // Speed is the last line of this block, so it has no trailing newline, and the
                // mount line goes in before it.
                info += "speed:" + speed.ToString("f2");
            }

            UENPC n = target as UENPC;
            if (n != null)
            {
                info += "action:" + GetEntityActionInfo(n.GetActiveEntity(false)) + "\n";
                UENPCStateMove move = n.FSM.GetCurStateAs_Move();
                // Speed is read only from the move state, so an NPC in any other state shows 0.00.
                float speed = move != null ? move.Speed : 0.0f;
                info += "speed:" + speed.ToString("f2");
            }

            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
                info, givenStyle);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
        }

        if (BelraVex.BelraVexRoot.ResMgr != null)
        {
            info = BelraVex.BelraVexRoot.ResMgr.GetDebugLoadLevelInfo();
            // The resource manager's level-load text gets a single-line label.
            num = 1;
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
                info, givenStyle);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
        }

        // Starts the second column: shifts right by one column width (300) and returns to the top
        // (10).
        UEProfiler.mCurDispPosX += UEProfiler.GetDispColumWidth();
        UEProfiler.mCurDispPosY = UEProfiler.GetDispStartPosY();

        if (UEGlobal.GetHostPlayer() != null)
        {
            info = "HostPlayer Action:\n";
            info += GetActionInfo(UEGlobal.GetHostPlayer().PlayerEntity);
            info += GetAnimInfo(UEGlobal.GetHostPlayer().PlayerEntity);
            // The action and animation text grows with the entity's channels and motions, so the
            // label gets a fixed height of msgCount lines.
            num = msgCount;
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
                info, givenStyle);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
        }

        if (target != null)
        {
            // Players and NPCs reach their actor entity in different ways. For any other target
            // type the entity stays null, and the helpers then return only their headers.
            BelraVex.UEActorEntity targetEntity = null;
            UEElsePlayer otherP = target as UEElsePlayer;
            if (otherP != null)
            {
                targetEntity = otherP.PlayerEntity;
            }
            else
            {
                UENPC n = target as UENPC;
                if (n != null)
                {
                    targetEntity = n.GetActiveEntity(false);
                }
            }
            info = "Target Action:\n";
            info += GetActionInfo(targetEntity);
            info += GetAnimInfo(targetEntity);
            num = msgCount;
            GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
                info, givenStyle);
            UEProfiler.mCurDispPosY += UEProfiler.GetDispLineHeight() * (num + 1);
        }

        // Buff ids are drawn in white to set them apart from the red blocks above.
        givenStyle.normal.textColor = Color.white;
        if (UEGlobal.GetHostPlayer() != null)
        {
            List<BuffInfo> buffs = UEGlobal.GetHostPlayer().LstBuffInfo;
            if (buffs != null)
            {
                string buffShow = "buff:(show)";
                string buffHide = "buff:(hide)";
                string debuffShow = "debuff:(show)";
                string debuffHide = "debuff:(hide)";
                string controlShow = "controlbuff:(show)";
                string controlHide = "controlbuff:(hide)";
                // Sorts each buff into one of six lists by its type and by CanBuffDisplay; types
                // other than the three handled here are left out. Each id keeps a trailing comma,
                // so shown buffs 101 and 102 give buff:(show)101,102,.
                for (int index = 0; index < buffs.Count; index++)
                {
                    switch (buffs[index].BuffType)
                    {
                        case BuffInfo.BUFF_TYPE.BUFF:
                            if (buffs[index].CanBuffDisplay())
                            {
                                buffShow += buffs[index].id + ",";
                            }
                            else
                            {
                                buffHide += buffs[index].id + ",";
                            }
                            break;
                        case BuffInfo.BUFF_TYPE.DEBUFF:
                            if (buffs[index].CanBuffDisplay())
                            {
                                debuffShow += buffs[index].id + ",";
                            }
                            else
                            {
                                debuffHide += buffs[index].id + ",";
                            }
                            break;
                        case BuffInfo.BUFF_TYPE.CONTROL:
                            if (buffs[index].CanBuffDisplay())
                            {
                                controlShow += buffs[index].id + ",";
                            }
                            else
                            {
                                controlHide += buffs[index].id + ",";
                            }
                            break;
                    }
                }
                // Three lines, for buffs, debuffs and control effects, each with the shown and
                // hidden ids side by side.
                info = buffShow + "   " + buffHide + "\n" + debuffShow + "   " + debuffHide + "\n" + controlShow + "   " + controlHide;
            }
        }

        // This is the last label in the column, so the cursor is not moved on after it.
        num = 3;
        GUI.Label(new Rect(UEProfiler.mCurDispPosX, UEProfiler.mCurDispPosY, UEProfiler.GetDispColumWidth(), UEProfiler.GetDispLineHeight() * num),
            info, givenStyle);
    }

    /// <summary>
    /// Returns a header line followed by the current world's scene data MD5, or the header alone
    /// when there is no world.
    /// </summary>
    protected string GetScnDataMd5()
    {
        string info = "scndatamd5: \n";
        UEWorld world = UEGlobal.GetCurWorld();
        if (world != null)
        {
            info += world.GetScnDataMd5();
        }

        return info;
    }

    /// <summary>
    /// Describes the action on the entity's current active channel as the layer text, a dash, the
    /// action name and loop=True or loop=False. Returns an empty string for a null or unloaded
    /// entity, or when there is no action manager or active action; callers use that empty result
    /// to skip lines.
    /// </summary>
    protected string GetEntityActionInfo(BelraVex.UEActorEntity entity)
    {
        string info = string.Empty;
        if (entity == null || !entity.IsLoaded())
        {
            return info;
        }

        if (entity != null && entity.ActionMan != null)
        {
            BelraVex.UEEntityAction act = entity.ActionMan.GetCurActiveChannelAction();
            if (act != null)
            {
                string layerStr = string.Empty;
                BelraVex.UEACTIONLAYER layer = act.ActionLayer;
                // The map is keyed by the layer enum's name, so the lookup goes through ToString;
                // an unmapped layer leaves the part before the dash empty.
                if (BelraVex.UEActionDef.AnimationLayerType.ContainsKey(layer.ToString()))
                {
                    layerStr = BelraVex.UEActionDef.AnimationLayerType[layer.ToString()];
                }

                string actName = act.ActName;
                info += layerStr + "-" + actName + " loop=" + act.IsLoop;
            }
        }

        return info;
    }

    /// <summary>
    /// For each of the eight scene data types 0 to 7, lists the entry count and then each entry's
    /// key and data set.
    /// </summary>
    protected string GetSceneDataInfo()
    {
        if (BelraVex.BelraVexRoot.Scene == null)
        {
            return string.Empty;
        }
        string info = "scndata: \n";
        for (int i = 0; i < 8; ++i)
        {
            int num = 0;
            Dictionary<uint, BelraVex.UEScnData> scnDataDict = BelraVex.BelraVexRoot.Scene.GetScnDataDict((BelraVex.ScnDataType)i);
            info += ((BelraVex.ScnDataType)i).ToString() + " count: " + scnDataDict.Keys.Count + "\n";
            Dictionary<uint, BelraVex.UEScnData>.Enumerator iter = scnDataDict.GetEnumerator();
            while (iter.MoveNext())
            {
                // Wraps after three entries per row, so seven entries print as rows of 3, 3 and 1.
                if (num >= 3)
                {
                    info += "\n";
                    num = 0;
                }
                info += " data: " + iter.Current.Key + " dataset: " + iter.Current.Value.DatSet + ",";
                num++;
            }

            info += "\n";
        }

        return info;
    }

    /// <summary>
    /// Reports four memory figures in whole megabytes. Integer division truncates, so 1,572,864
    /// bytes (1.5 MB) shows as 1M.
    /// </summary>
    protected string GetMemeryInfo()
    {
        string info = "memery: \n";
        info += "useHeapSize:" + UnityEngine.Profiler.usedHeapSize / 1024 / 1024 + "M\n";
        info += "GetmonoHeapSize:" + UnityEngine.Profiler.GetMonoHeapSize() / 1024 / 1024 + "M\n";
        info += "GetmonoUsedSize:" + UnityEngine.Profiler.GetMonoUsedSize() / 1024 / 1024 + "M\n";
        // Passing false reads the managed heap size without forcing a collection first.
        info += "GCTotalMemory:" + System.GC.GetTotalMemory(false) / 1024 / 1024 + "M\n";
        return info;
    }

    /// <summary>
    /// Builds one line per action channel of the entity. Each line holds the layer text from
    /// ActionLayerType (empty when unmapped), the layer's numeric value, the active action if there
    /// is one, and each queued action in queue order. Returns an empty string for a null or
    /// unloaded entity, or when there is no action manager.
    /// </summary>
    protected string GetActionInfo(BelraVex.UEActorEntity entity)
    {
        string info = string.Empty;
        if (entity == null || !entity.IsLoaded())
        {
            return info;
        }

        if (entity != null && entity.ActionMan != null)
        {
            Dictionary<BelraVex.UEACTIONLAYER, BelraVex.UEActionChannel> dict = entity.ActionMan.GetActionChannelMap();
            Dictionary<BelraVex.UEACTIONLAYER, BelraVex.UEActionChannel>.Enumerator iter = dict.GetEnumerator();
            while (iter.MoveNext())
            {
                string layerStr = string.Empty;
                if (BelraVex.UEActionDef.ActionLayerType.ContainsKey(iter.Current.Key.ToString()))
                {
                    layerStr = BelraVex.UEActionDef.ActionLayerType[iter.Current.Key.ToString()];
                }

                info += "layer: " + layerStr + " " + (int)iter.Current.Key;
                BelraVex.UEEntityAction act = iter.Current.Value.ActiveAct;
                if (act != null)
                {
                    info += "-cur action: " + act.ActName;
                }

                List<BelraVex.UEEntityAction> queues = iter.Current.Value.QueuedActs;
                if (queues != null && queues.Count > 0)
                {
                    for (int i = 0; i < queues.Count; i++)
                    {
                        BelraVex.UEEntityAction qact = queues[i];
                        info += " queue action: " + qact.ActName;
                    }
                }

                info += "\n";
            }
        }

        return info;
    }

    /// <summary>
    /// Lists each animation motion of the entity's animation component with its state and whether
    /// its Unity AnimationState is enabled (false when it has none). The AnimResInfo header comes
    /// back even for a null or unloaded entity, so the block always has a heading.
    /// </summary>
    protected string GetAnimInfo(BelraVex.UEActorEntity entity)
    {
        string info = "AnimResInfo:\n";
        if (entity == null || !entity.IsLoaded())
        {
            return info;
        }

        BelraVex.UEEntityAnimationComponent animCom = entity.GetComponent<BelraVex.UEEntityAnimationComponent>();
        if (animCom != null)
        {
            Dictionary<string, BelraVex.UEAnimationMotion> anims = animCom.AnimMotion;
            Dictionary<string, BelraVex.UEAnimationMotion>.Enumerator iter = anims.GetEnumerator();
            while (iter.MoveNext())
            {
                info += "anim: " + iter.Current.Key;
                BelraVex.UEAnimationMotion anim = iter.Current.Value;
                bool animEnabled = anim.GetAnimState() != null ? anim.GetAnimState().enabled : false;
                info += "-cur state: " + anim.GetState() + " animstate: " + animEnabled;
                info += "\n";
            }
        }

        return info;
    }
}
