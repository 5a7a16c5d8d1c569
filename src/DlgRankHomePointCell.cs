/*
 * Ranking row for a home: it shows the absolute score and the house type, and its visit button
 * navigates to that home and closes every panel.
 */
using System;
using GNET.Rpcdata;
using UnityEngine;

public class DlgRankHomePointCell : DlgRankCell
{
    public UILabel houseType;
    public UILabel value;
    public DlgButton visit_Btn;

    private uint homeTid;
    private int worldId;

    public DlgRankHomePointCell()
        : base()
    {
    }

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);

        if (null != value)
        {
            value.text = Math.Abs(data.value).ToString();
        }
        // show1 carries the home template id and show2 the world id; both are kept for the visit
        // button.
        homeTid = (uint)data.show1;
        worldId = (int)data.show2;
        DATA_TYPE dataType;
        HOME_CONFIG homeConfig = UEGlobal.GetDataMan().GetData(homeTid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_CONFIG;

        // The house type label is left unchanged when no HOME_CONFIG matches the id.
        if (null != houseType && null != homeConfig)
        {
            houseType.text = UEGlobal.GetDataMan().GetTextByID((uint)homeConfig.house_id_name);
        }
        if (null != visit_Btn)
        {
            visit_Btn.SetOnClickCallback(OnVisitBtnClick);
        }
    }

    private void OnVisitBtnClick()
    {
        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        if (null != homeMan)
        {
            // Every panel is closed only when a homeland manager exists to navigate.
            homeMan.NavToHome(homeTid, worldId);
            DlgPanel.CloseAll();
        }
    }
}
