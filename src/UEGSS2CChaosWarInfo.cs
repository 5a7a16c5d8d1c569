/*
 * Decodes a chaos-war kill notice into a victim object and a killer object. The victim block
 * includes a signed rank byte that the killer lacks, and the killer block has no faction field. A
 * zero killer id ends decoding after the id, so the rest of the killer keeps its defaults.
 */
using UnityEngine;
using System.Text;
using GNET.Common;

public class UEGSS2CChaosWarInfo : UEGSCmd
{
    // 受害者角色信息
    public class victim_info
    {
        public long  roleId;
        public uint  name_len;
        public string  name;
        public byte  level;
        public byte  prof;
        public byte  gender;
        // 源服务器serverid
        public int  src_serverId;
        // 段位
        public sbyte  rank;
    }

    // 击杀者角色信息
    public class killer_info
    {
        public long  roleId;
        public uint  name_len;
        public string  name;
        public byte  level;
        public byte  prof;
        public byte  gender;
        // 源服务器serverid
        public int  src_serverId;
    }

    // 受害者信息
    public victim_info victimInfo = new victim_info();
    // 击杀者信息
    public killer_info killerInfo = new killer_info();

    public UEGSS2CChaosWarInfo() : base(184) {}

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        victimInfo.roleId = os.unmarshal_long();
        victimInfo.name_len = os.unmarshal_uint();
        // name_len is a byte count of UTF-16 data; for example, 10 bytes give five code units, and
        // trailing nulls are trimmed after decoding.
        byte[] t_str_1 = new byte[victimInfo.name_len];
        for (int i = 0; i< t_str_1.Length; ++i) {
            t_str_1[i] = os.unmarshal_byte();
        }
        victimInfo.name = Encoding.Unicode.GetString(t_str_1).TrimEnd('\0');
        victimInfo.level = os.unmarshal_byte();
        victimInfo.prof = os.unmarshal_byte();
        victimInfo.gender = os.unmarshal_byte();
        victimInfo.src_serverId = os.unmarshal_int();
        victimInfo.rank = os.unmarshal_sbyte();
        killerInfo.roleId = os.unmarshal_long();
        // NPC的话
        if (killerInfo.roleId == 0)
            return;
        killerInfo.name_len = os.unmarshal_uint();
        byte[] t_str_2 = new byte[killerInfo.name_len];
        for (int i = 0; i< t_str_2.Length; ++i) {
            t_str_2[i] = os.unmarshal_byte();
        }
        killerInfo.name = Encoding.Unicode.GetString(t_str_2).TrimEnd('\0');
        killerInfo.level = os.unmarshal_byte();
        killerInfo.prof = os.unmarshal_byte();
        killerInfo.gender = os.unmarshal_byte();
        killerInfo.src_serverId = os.unmarshal_int();
    }
}
