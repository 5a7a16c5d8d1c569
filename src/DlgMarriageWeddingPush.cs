using UnityEngine;

/// <summary>
/// A wedding has begun: going there walks the host to the wedding's place (the marriage table's
/// map and the end of the bride's path).
/// </summary>
public class DlgMarriageWeddingPush : DlgPanel
{
    public DlgButton GoBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (GoBtn != null)
        {
            GoBtn.SetOnClickCallback(OnGoClick);
        }
    }

    void OnGoClick()
    {
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (config != null && host != null)
        {
            Vector3 pos = new Vector3(config.female_path_end_pos[0], config.female_path_end_pos[1], config.female_path_end_pos[2]);
            host.NavToPos(pos, config.world_tid, null, true, true, false);
        }
        Close();
    }
}
