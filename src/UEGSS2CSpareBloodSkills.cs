/*
 * Decodes a counted list of skill id and level pairs, reading two ints per entry after the int
 * count.
 */
using UnityEngine;
using GNET.Common;
using GNET.Role;

public class UEGSS2CSpareBloodSkills : UEGSCmd
{
    public struct SkillData 
    {
        public int id;
        public int level;
    }

    public int          size;
    public SkillData[]  data;
    public UEGSS2CSpareBloodSkills() : base(262) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        size        = os.unmarshal_int();
        // size sets the array length directly, so zero gives an empty array and a negative value
        // throws before any pair is read.
        data        = new SkillData[size];

        for (int i = 0; i < data.Length; ++i)
        {
            data[i].id      = os.unmarshal_int();
            data[i].level   = os.unmarshal_int();
        }
    }
}//end public class UEGSS2CSpareBloodSkills : GNET.Common.UEGSCmd {
