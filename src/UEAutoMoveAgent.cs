/*
 * Plans and steps an automatic move of the host player toward a position that may lie in another
 * instance. FindPathToPos rebuilds an ordered list of goal nodes, each holding an instance ID, a
 * position and a radius. It then asks the current world for a walkable path to the first node, and
 * callers step through that per-map path by index with GetNextPosInCurrentMap and the IsMoveIndex
 * checks. Callers drop a reached node with RemoveGoalNode, and after a map load
 * FinishedOnLoadWorld trims the nodes of the instances left behind and restarts navigation. The
 * goal list and the current path are shared state that most methods read or rewrite, and an
 * optional debug line mirrors the current path.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEAutoMoveAgent
{
    /// <summary>
    /// One waypoint of the move; radius is set only on transfer-point nodes, and every other node
    /// keeps the default 0.
    /// </summary>
    public class AutoMoveGoalNode
    {
        public int instanceID;
        public Vector3 goalPos;
        public float radius;
    }

    /// <summary>
    /// Ordered goals of the move: index 0 is the node being walked to now, and after a successful
    /// FindPathToPos the last entry is the requested destination.
    /// </summary>
    private List<AutoMoveGoalNode> _moveGoalNodeList = new List<AutoMoveGoalNode>();

    /// <summary>
    /// Walkable points inside the current map leading to goal node 0; empty means no path has been
    /// fetched yet, which GetNextPosInCurrentMap takes as the cue to fetch one.
    /// </summary>
    private List<Vector3> _curInstancePath = new List<Vector3>();

    /// <summary>
    /// Debug line renderer, created by SetPoint the first time a path is drawn while debug display
    /// is on.
    /// </summary>
    private UEDebugRender _MoveObj;
    private bool showDebugPath;
    /// <summary>
    /// True only while the goals built by the last plan start in an instance other than the
    /// destination's; cleared by Reset, by each new plan and after a world load.
    /// </summary>
    public bool isCrossInstance { get; private set; }
    /// <summary>
    /// Drops the whole plan and empties the drawn debug line, but keeps the renderer object and the
    /// debug toggle as they are.
    /// </summary>
    public void Reset()
    {
        isCrossInstance = false;
        _moveGoalNodeList.Clear();
        _curInstancePath.Clear();
        if (_MoveObj != null)
        {
            _MoveObj.PosList.Clear();
        }
    }
    /// <summary>
    /// Switching off clears the drawn points at once, while switching on shows nothing until the
    /// next path is computed.
    /// </summary>
    public void ShowDebugPath()
    {
        showDebugPath = !showDebugPath;
        if (!showDebugPath&& _MoveObj != null)
        {
            _MoveObj.PosList.Clear();
        }
    }
    /// <summary>
    /// A no-op until SetPoint has created the renderer.
    /// </summary>
    public void Tick()
    {
        if (_MoveObj != null)
        {
            _MoveObj.Update();
        }
    }
    /// <summary>
    /// Makes the next GetNextPosInCurrentMap call fetch a fresh path to goal node 0.
    /// </summary>
    public void ClearCurrentInstancePath()
    {
        _curInstancePath.Clear();
    }
    /// <summary>
    /// Copies the points into the debug line in order, replacing what was drawn; returns at once
    /// when debug display is off.
    /// </summary>
    private void SetPoint(List<Vector3> list)
    {
        if (!showDebugPath) return;
        if (_MoveObj == null)
        {
            _MoveObj = new UEDebugRender();
            _MoveObj.CreateLineRender();
        }
        _MoveObj.PosList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            _MoveObj.SetPoint(i, list[i]);
        }
    }
    /// <summary>
    /// Two stages: build the goal list, then path to its first node. The first stage shows its own
    /// notices, so the cannot-find-path notice here covers only the second stage. When the second
    /// stage fails, the goal list stays filled while the current path is empty.
    /// </summary>
    public bool FindPathToPos(int fromInstanceID, Vector3 fromPos, int destInstanceID, Vector3 destPos, bool showNotify = false)
    {
        if (!GenerateMoveGoalNodeList(fromInstanceID, fromPos, destInstanceID, destPos, showNotify))
        {
            return false;
        }
        if (!FindPathToCurGoalNode())
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_CANNOT_FIND_PATH"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// With an empty path it first fetches one and resets index to 0, so a caller entering a new
    /// map gets the first point. Once a path exists, an index at or past its end returns false and
    /// leaves nextPos unchanged.
    /// </summary>
    public bool GetNextPosInCurrentMap(ref int index, ref Vector3 nextPos)
    {
        if (_curInstancePath.Count < 1)
        {
            if (FindPathToCurGoalNode())
            {
                index = 0;
                nextPos = _curInstancePath[index];
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (index >= _curInstancePath.Count)
            {
                return false;
            }
            nextPos = _curInstancePath[index];
        }
        return true;
    }
    /// <summary>
    /// Hands out the agent's own list rather than a copy, so changes made by the caller alter the
    /// stored path.
    /// </summary>
    public List<Vector3> GetCurrentMapRoute()
    {
        return _curInstancePath;
    }



    /// <summary>
    /// An empty path counts as last, so a caller does not wait on points that do not exist.
    /// Example: with 4 points, index 3 is last.
    /// </summary>
    public bool IsMoveIndexIsLastInCurMap(int index)
    {
        if (_curInstancePath.Count < 1)
        {
            return true;
        }
        if (index == _curInstancePath.Count - 1)
        {
            return true;
        }
        return false;
    }

    public int GetGoalNodeNum()
    {
        return _moveGoalNodeList.Count;
    }

    // The final destination of the move; null when there is none.
    public AutoMoveGoalNode GetFinalGoalNode()
    {
        return _moveGoalNodeList.Count > 0 ? _moveGoalNodeList[_moveGoalNodeList.Count - 1] : null;
    }

    /// <summary>
    /// Pops goal 0 so the next node becomes current; does nothing on an empty list and leaves the
    /// current path for ClearCurrentInstancePath to clear.
    /// </summary>
    public void RemoveGoalNode()
    {
        if (_moveGoalNodeList.Count >=1)
        {
            _moveGoalNodeList.RemoveAt(0);
        }

    }

    /// <summary>
    /// Like IsMoveIndexIsLastInCurMap, but true only when the final goal alone is left; with more
    /// nodes, the end of this map's path is just an intermediate stop.
    /// </summary>
    public bool IsMoveIndexIsLastOfTheMove(int index)
    {
        if (_moveGoalNodeList.Count == 1)
        {
            if (_curInstancePath.Count < 1)
            {
                return true;
            }
            if (index == _curInstancePath.Count - 1)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns false and leaves radius unchanged when no goal remains; nodes that are not transfer
    /// points give 0.
    /// </summary>
    public bool GetCurTransRadius(ref float radius)
    {
        if (_moveGoalNodeList.Count < 1 )
        {
            return false;
        }
        radius = _moveGoalNodeList[0].radius;
        return true;
    }

    /// <summary>
    /// Runs after a map has loaded. The move goes on only if the host is still auto moving;
    /// otherwise, or with no goals or no world, the plan is dropped.
    /// </summary>
    public void FinishedOnLoadWorld()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null || !host.IsAutoMoving())
        {
            Reset();
            return;
        }
        UEWorld world = UEGlobal.GetCurWorld();
        if (_moveGoalNodeList.Count < 1 || world == null)
        {
            Reset();
            return;
        }
        // Collects the leading nodes of other instances, stopping at the first node in the new
        // world. Example: goals [transfer point in map 1, destination in map 2], new world 2: the
        // transfer node goes and the destination becomes goal 0. If no node matches the new world,
        // every node is removed.
        List<AutoMoveGoalNode> delList = new List<AutoMoveGoalNode>();
        for (int i = 0; i < _moveGoalNodeList.Count; i++)
        {
            if (_moveGoalNodeList[i].instanceID != world.InstanceID)
            {
                delList.Add(_moveGoalNodeList[i]);
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i < delList.Count; i++)
        {
            _moveGoalNodeList.Remove(delList[i]);
        }
        // The old path belonged to the previous map, so it is discarded and the next
        // GetNextPosInCurrentMap fetches one in the new map.
        _curInstancePath.Clear();
        isCrossInstance = false;
        if (_moveGoalNodeList.Count > 0)
        {
            // Resets the host's auto-move counter, then navigates toward the final node's position
            // and instance.
            host.FSM.AutoMove.ResetCnt();

            AutoMoveGoalNode goalNode = _moveGoalNodeList[_moveGoalNodeList.Count - 1];
            host.NavToPos(goalNode.goalPos, goalNode.instanceID);
        }
    }

    /// <summary>
    /// Useful only while goal 0 and goal 1 lie in different instances: instanceID becomes goal 1's
    /// instance and transPointID that instance's transfer point nearest to goal 1. When both goals
    /// share an instance it returns true and leaves both outputs unchanged. Fewer than two goals,
    /// no world, no instance info or no transfer point give false.
    /// </summary>
    public bool GetTransDestInfo(ref int instanceID,ref int transPointID)
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (_moveGoalNodeList.Count < 2 || world == null)
        {
            return false;
        }
        if (_moveGoalNodeList[0].instanceID != _moveGoalNodeList[1].instanceID)
        {
            instanceID = _moveGoalNodeList[1].instanceID;

            UEInstance instanceConf = UEGlobal.GetInsanceConf();
            InstanceInfo info = instanceConf.GetInstanceInfo(instanceID);
            if (info == null)
            {
                return false;
            }
            InstanceInfo.TransPoint trans = info.FindNearestTransPos(_moveGoalNodeList[1].goalPos);
            if (trans == null)
            {
                return false;
            }
            transPointID = trans.id;
        }
        return true;
    }


    /// <summary>
    /// Asks the current world for a host path to goal 0's position and stores it as the current
    /// path; an empty result counts as failure. The debug copy starts with the host's present
    /// position, so the drawn line begins at the player.
    /// </summary>
    public bool FindPathToCurGoalNode()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (_moveGoalNodeList.Count < 1 || world == null)
        {
            return false;
        }
        _curInstancePath = world.GetPathListBetweenTwoPosForHost(_moveGoalNodeList[0].goalPos);
        if (_curInstancePath.Count < 1)
        {
            return false;
        }
        List<Vector3> list = new List<Vector3>(_curInstancePath);
        list.Insert(0, UEGlobal.GetHostPlayer().GetPos());
        SetPoint(list);
        return true;
    }
    /// <summary>
    /// Rebuilds the goal list from scratch and ends every successful branch by appending the
    /// destination node with radius 0.
    /// </summary>
    private bool GenerateMoveGoalNodeList(int fromInstanceID, Vector3 fromPos, int destInstanceID, Vector3 destPos, bool showNotify = false)
    {
        _moveGoalNodeList.Clear();
        _curInstancePath.Clear();
        isCrossInstance = false;
        if (fromInstanceID != destInstanceID)
        {
            // Checks run in order: starting map info, a transfer point near the start, target map
            // info, host level against the target's needLv, then a transfer point near the
            // destination. Each failure shows its own notice and leaves the goal list empty.
            isCrossInstance = true;
            UEInstance instanceConf = UEGlobal.GetInsanceConf();
            InstanceInfo info = instanceConf.GetInstanceInfo(fromInstanceID);
            if (info == null)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_NO_CUR_MAP"), DlgTipMan.MessageType.ERROR);
                }
                return false;
            }
            InstanceInfo.TransPoint trans = info.FindNearestTransPos(fromPos);
            if (trans == null)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_NO_CUR_MAP_TRANS_POINT"), DlgTipMan.MessageType.ERROR);
                }
                return false;
            }
            InstanceInfo destInfo = instanceConf.GetInstanceInfo(destInstanceID);
            if (destInfo == null)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_NO_TARGET_MAP"), DlgTipMan.MessageType.ERROR);
                }
                return false;
            }
            if (UEGlobal.GetHostPlayer() == null
                || UEGlobal.GetHostPlayer().Level < destInfo.needLv)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("JUMP_MAP_LV_LESS"), destInfo.needLv.ToString()), DlgTipMan.MessageType.ERROR);
                }
                return false;
            }
            InstanceInfo.TransPoint destTrans = destInfo.FindNearestTransPos(destPos);
            if (destTrans == null)
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("JUMP_MAP_NO_TARGET_MAP_TRANS_POINT"), DlgTipMan.MessageType.ERROR);
                }
                return false;
            }
            // The first goal is the departure transfer point nearest fromPos, carrying its radius,
            // which GetCurTransRadius reports.
            AutoMoveGoalNode goalNode = new AutoMoveGoalNode();
            goalNode.instanceID = fromInstanceID;
            goalNode.goalPos = trans.pos;
            goalNode.radius = trans.radius;

            _moveGoalNodeList.Add(goalNode);


        }
        else
        {
            // Same instance: a direct pass check from the host's current position, not fromPos, to
            // the destination decides whether intermediate points are needed.
            Vector3 fromPoint = UEGlobal.GetHostPlayer().GetPos();
            bool hasPath = BelraVexRoot.Scene.CheckPass(UEGlobal.GetHostPlayer().PlayerEntity, fromPoint, destPos);

            UEInstance instanceConf = UEGlobal.GetInsanceConf();
            if (hasPath == false && instanceConf != null)
            {
                InstanceInfo info = instanceConf.GetInstanceInfo(fromInstanceID);
                if (info != null && info.pathMovePointDic != null)
                {
                    // fromList holds the path-move points the host can reach directly, and endList
                    // those whose tpos can reach the destination directly; every point also goes
                    // into the search graph.
                    List<InstanceInfo.PathMovePoint> fromList = new List<InstanceInfo.PathMovePoint>();
                    List<InstanceInfo.PathMovePoint> endList = new List<InstanceInfo.PathMovePoint>();
                    Dictionary<int, InstanceInfo.PathMovePoint>.Enumerator it = info.pathMovePointDic.GetEnumerator();

                    FindPathSimple findPath = new FindPathSimple();

                    while(it.MoveNext())
                    {
                        if(BelraVexRoot.Scene.CheckPass(UEGlobal.GetHostPlayer().PlayerEntity, fromPoint, it.Current.Value.pos))
                        {
                            fromList.Add(it.Current.Value);
                            UELogMan.LogError("begin PathMovePoint id ==" + it.Current.Value.id);
                        }
                        if (BelraVexRoot.Scene.CheckPass(UEGlobal.GetHostPlayer().PlayerEntity, it.Current.Value.tpos, destPos))
                        {
                            endList.Add(it.Current.Value);
                            UELogMan.LogError("end PathMovePoint id ==" + it.Current.Value.id);
                        }

                        findPath.AddNode(it.Current.Value);
                    }

                    // When FindPathSimple links a start point to an end point, each realPath point
                    // becomes a goal node in the destination instance, in order, ahead of the
                    // final node. With no route the plan falls back to the final node alone.
                    if (findPath.FindPath(fromList,endList) == true)
                    {
                        for (int i = 0; i < findPath.realPath.Count; ++i)
                        {
                            AutoMoveGoalNode pointNode = new AutoMoveGoalNode();
                            pointNode.instanceID = destInstanceID;
                            pointNode.goalPos = findPath.realPath[i].pos;
                            _moveGoalNodeList.Add(pointNode);
                            UELogMan.LogError("havePath pathList id ==" + findPath.realPath[i].id);
                        }
                    }
                }
            }
        }

        // After any successful build the list therefore ends with the destination.
        AutoMoveGoalNode endgoalNode = new AutoMoveGoalNode();
        endgoalNode.instanceID = destInstanceID;
        endgoalNode.goalPos = destPos;

        _moveGoalNodeList.Add(endgoalNode);
        return true;
    }
}
