/*
 * Decodes three camp-war commands: the preparation and war end times, a grid of tower and
 * strongpoint values, and the two camps' points with the winner. All reads run in sequence on one
 * stream after the base header, so the field order here must match the payload.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CCampWarPrepare : UEGSCmd
{       
    public long prepare_end_tm;
    public long war_end_tm;
    public UEGSS2CCampWarPrepare() : base(271) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        prepare_end_tm = os.unmarshal_long();
        war_end_tm = os.unmarshal_long();
    }    
}

public class UEGSS2CCampWarProgress : UEGSCmd
{
    public int towersNum;
    public int[][] towers;
    public int strongpointNum;
    public int[][] strongpoints;

    public UEGSS2CCampWarProgress() : base(272) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The whole body is decoded only when a camp battle config is available; with no config
        // every field keeps its default and both arrays stay null.
        CampBattleConfig config = UEDataUtil.GetCampBattleConfig();
        if(config != null)
        {
            towersNum = os.unmarshal_int();

            // The shape is fixed at two rows of five whatever towersNum holds, so ten ints are
            // always read here; towersNum itself sizes nothing.
            towers = new int[2][];
            for (int i = 0; i < towers.Length; i++)
            {
                towers[i] = new int[5];
                for (int j = 0; j < towers[i].Length; j++)
                {
                    towers[i][j] = os.unmarshal_int();
                }
            }

            strongpointNum = os.unmarshal_int();

            // Likewise fixed at two rows of two, four ints in all, and strongpointNum does not
            // size it.
            strongpoints = new int[2][];
            for (int i = 0; i < strongpoints.Length; i++)
            {
                strongpoints[i] = new int[2];
                for (int j = 0; j < strongpoints[i].Length; j++)
                {
                    strongpoints[i][j] = os.unmarshal_int();
                }
            }
        } 
    }
}

public class UEGSS2CCampWarPVPPoint : UEGSCmd
{
    public int CampAPoint;
    public int CampBPoint;
    public int WinCamp;

    public UEGSS2CCampWarPVPPoint() : base(273) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        CampAPoint = os.unmarshal_int();
        CampBPoint = os.unmarshal_int();
        WinCamp = os.unmarshal_int();
    }
}
