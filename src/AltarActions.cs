/*
 * Declares two server-to-client commands that each decode a binary payload in a fixed order. The
 * first fills five altar slots, then reads a help counter, a refresh time and a variable list of
 * chaos-war entries. The second carries one altar id and one helper id. Each UnMarshal reads its
 * fields in the order they are declared, after the base header.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CSacrifiteData : UEGSCmd
{
    //祭坛
    public struct AltarData
    {
        public int sacrificeCfgId;
        public byte status;
        public long helper;      
    }

    //血战战场
    public struct ChaosWarData
    {
        public int ChaosWarTid;
        public int CommonItemNum;
    }

    /// <summary>
    /// There are always five slots, and the loop reads exactly five entries, so the payload must
    /// hold five entries however many are in use.
    /// </summary>
    public AltarData[] Infos = new AltarData[5];

    public byte HelpTime;
    public long Refresh_timestamp;

    //血战入口
    public byte chaos_war_data_size;
    public ChaosWarData[] ChaosWarInfo;

    public UEGSS2CSacrifiteData() : base(178) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);

        for (int i = 0; i < Infos.Length;i++ )
        {
            Infos[i].sacrificeCfgId = os.unmarshal_int();
            Infos[i].status = os.unmarshal_byte();
            Infos[i].helper = os.unmarshal_long();
        }

        HelpTime = os.unmarshal_byte();
        Refresh_timestamp = os.unmarshal_long();
        //血战
        chaos_war_data_size = os.unmarshal_byte();
        // The count is a single byte, so there are at most 255 entries; a count of zero gives an
        // empty array, not null.
        ChaosWarInfo = new ChaosWarData[chaos_war_data_size];
        for (int i = 0; i < ChaosWarInfo.Length; i++)
        {
            ChaosWarInfo[i].ChaosWarTid = os.unmarshal_int();
            ChaosWarInfo[i].CommonItemNum = os.unmarshal_int();
        }
    }
}

public class UEGSS2CSacrifiteRe : UEGSCmd
{

    public int altar_id;
    public long helper_id;//不为零时在场上显示此人

    public UEGSS2CSacrifiteRe() : base(179) { }
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);

        altar_id = os.unmarshal_int();
        helper_id = os.unmarshal_long();

    }

}
