/*
 * Each OnGUI pass draws the assigned UELogicActionBar's local action time, after a Chinese
 * caption, as a yellow label near the screen's top-left corner.
 */
using UnityEngine;
using NrpgUIEngine;
using BelraVex;

public class UEEditActionDisplayInfo : MonoBehaviour
{
    //当前动作的播放时间
    public bool                 Show = false;
    public UELogicActionBar     Action = null;

    // Update is called once per frame
    public virtual void Update()
    {
                
                
    }

    public virtual void OnGUI()
    {
        if (Action == null)
            return;

        string str = "当前动作播放时间:" + Action.GetActionLocalTime();
        GUI.color = new Color( 1, 1, 0);

        GUI.Label(new Rect(0, 5, 300, 50), str);
    }
}
