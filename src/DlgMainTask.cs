using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The task tracker on the HUD: the traced task (a bounty, else a guide or branch task, else the
/// main task: its name and description; a tap walks to its help place), and, inside an instance,
/// the instance's scene values (kills, time ...).
/// </summary>
public class DlgMainTask : DlgChild
{
    public UILabel TaskNameLabel;
    public UILabel TaskDescLabel;
    public DlgButton TaskBtn;
    public GameObject SceneVarNode;
    public UILabel SceneVarLabel;
    public Transform _root;

    private Vector3 mOriPos;
    private uint mTracedTask = 0;

    public override void OnInit()
    {
        base.OnInit();
        if (_root != null)
        {
            mOriPos = _root.localPosition;
        }
        if (TaskBtn != null)
        {
            TaskBtn.SetOnClickCallback(OnTaskClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshTask();
        RefreshSceneVarData();
    }

    // Back to where the layout put it.
    public void ResetPos()
    {
        if (_root != null)
        {
            _root.localPosition = mOriPos;
        }
    }

    // A new map: its scene values and the traced task.
    public void OnWorldChanged()
    {
        RefreshTask();
        RefreshSceneVarData();
    }

    void RefreshTask()
    {
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        mTracedTask = GetTraced(hostTask);
        if (mTracedTask == 0 && hostTask != null && hostTask.GetActiveMainTask() != null)
        {
            mTracedTask = hostTask.GetActiveMainTask().taskId;
        }
        if (TaskNameLabel != null)
        {
            TaskNameLabel.text = mTracedTask != 0 && taskMan != null ? taskMan.GetTaskName(mTracedTask) : string.Empty;
        }
        if (TaskDescLabel != null)
        {
            TaskDescLabel.text = mTracedTask != 0 && taskMan != null ? taskMan.GetTaskDesc(mTracedTask) : string.Empty;
        }
    }

    // The traced bounty, else the traced guide or branch task; 0 for none.
    static uint GetTraced(UEHostTask hostTask)
    {
        if (hostTask == null)
        {
            return 0;
        }
        return hostTask.GetTraceTaskID() != 0 ? hostTask.GetTraceTaskID() : hostTask.GetTraceBranchTaskID();
    }

    // "key: value" for each scene value of the map; hidden without any.
    public void RefreshSceneVarData()
    {
        UEWorld world = UEGlobal.GetCurWorld();
        bool show = world != null && world.sceneVarInfo != null && world.sceneVarInfo.Count > 0;
        if (SceneVarNode != null)
        {
            SceneVarNode.SetActive(show);
        }
        if (!show || SceneVarLabel == null)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<int, int> kv in world.sceneVarInfo)
        {
            sb.Append(UEGlobal.GetString("SCENE_VAR_" + kv.Key)).Append(": ").Append(kv.Value).Append('\n');
        }
        SceneVarLabel.text = sb.ToString();
    }

    void OnTaskClick()
    {
        if (mTracedTask != 0)
        {
            UETaskUtil.HandleTaskHelpOperation(mTracedTask, false);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        uint traced = GetTraced(hostTask);
        if (traced != 0 && traced != mTracedTask)
        {
            RefreshTask();
        }
    }
}
