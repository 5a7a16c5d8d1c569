/*
 * Decodes two kill notifications, one for the arena and one for a battle, whose payloads and
 * parsing are the same apart from the command number. Each reads a victim block and then a killer
 * block. Names arrive as a byte-length prefix followed by UTF-16 bytes. When the killer's role id
 * is zero, decoding stops after the id and the other killer fields keep their defaults.
 */
using UnityEngine;
using System.Text;
using GNET.Common;

public class UEGSS2CArenaKillInfo : UEGSCmd
{
    /// <summary>
    /// Declared separately from killer_info although the two have the same fields; both are
    /// structs, so the outer fields hold values, not references.
    /// </summary>
    public struct victim_info
    {
        public long   roleId;
        public int   faction;
        public uint   name_len;
        public string   name;
        public byte   level;
        public byte   prof;
        public byte   gender;
        
        // 源逻辑服务器serverid
        public int   src_cluster_id;
    }
    
    public struct killer_info 
    {
        public long   roleId;
        public int   faction;
        public uint   name_len;
        public string  name;
        public byte   level;
        public byte   prof;
        public byte   gender;    
        
        // 源逻辑服务器serverid
        public int   src_cluster_id;
    }

    
    /// <summary>
    /// Initializing with new gives all-zero fields and a null name, and these are what the killer
    /// fields keep when decoding stops early.
    /// </summary>
    public victim_info  victimInfo  = new victim_info();
    public killer_info  killerInfo  = new killer_info();

    public UEGSS2CArenaKillInfo() : base (189) { }

    public override void UnMarshal(OctetsStreamLE  os)
    {
        base.UnMarshal(os);
        victimInfo.roleId = os.unmarshal_long();
        victimInfo.faction = os.unmarshal_int();
        victimInfo.name_len = os.unmarshal_uint();
        // name_len counts bytes, not characters: Encoding.Unicode uses two bytes per UTF-16 code
        // unit, so a 6-byte name holding Ab plus one zero unit decodes to Ab\0, and TrimEnd leaves
        // Ab.
        byte[] str = new byte[victimInfo.name_len];
        for (int i = 0; i< str.Length; ++i) {
            str[i] = os.unmarshal_byte();
        }
        // TrimEnd removes every trailing null character, so zero padding of any length after the
        // name is dropped.
        victimInfo.name = Encoding.Unicode.GetString(str).TrimEnd('\0');
        victimInfo.level = os.unmarshal_byte();
        victimInfo.prof = os.unmarshal_byte();
        victimInfo.gender = os.unmarshal_byte();
        victimInfo.src_cluster_id = os.unmarshal_int();
        killerInfo.roleId = os.unmarshal_long();
        // NPC的话
        if (killerInfo.roleId == 0)
            return;
        // Reached only for a nonzero killer id; from here on the layout mirrors the victim block.
        killerInfo.faction = os.unmarshal_int();
        killerInfo.name_len = os.unmarshal_uint();
        byte[] str1 = new byte[killerInfo.name_len];
        for (int i = 0; i< str1.Length; ++i) {
            str1[i] = os.unmarshal_byte();
        }
        killerInfo.name = Encoding.Unicode.GetString(str1).TrimEnd('\0');
        killerInfo.level = os.unmarshal_byte();
        killerInfo.prof = os.unmarshal_byte();
        killerInfo.gender = os.unmarshal_byte();
        killerInfo.src_cluster_id = os.unmarshal_int();
    }        
}

public class UEGSS2CBattleKillInfo : UEGSCmd
{
    public struct victim_info
    {
        public long   roleId;
        public int   faction;
        public uint   name_len;
        public string   name;
        public byte   level;
        public byte   prof;
        public byte   gender;
        
        // 源逻辑服务器serverid
        public int   src_cluster_id;
    }
    
    public struct killer_info 
    {
        public long   roleId;
        public int   faction;
        public uint   name_len;
        public string   name;
        public byte   level;
        public byte   prof;
        public byte   gender;    
        
        // 源逻辑服务器serverid
        public int   src_cluster_id;
    }

    
    public victim_info  victimInfo  = new victim_info();
    public killer_info  killerInfo  = new killer_info();

    public UEGSS2CBattleKillInfo() : base (190) { }

    public override void UnMarshal(OctetsStreamLE  os)
    {
        base.UnMarshal(os);
        victimInfo.roleId = os.unmarshal_long();
        victimInfo.faction = os.unmarshal_int();
        victimInfo.name_len = os.unmarshal_uint();
        // Same decoding as in the arena command: the byte count comes first, then two bytes per
        // UTF-16 unit, and trailing nulls are trimmed.
        byte[] str = new byte[victimInfo.name_len];
        for (int i = 0; i< str.Length; ++i) {
            str[i] = os.unmarshal_byte();
        }
        victimInfo.name = Encoding.Unicode.GetString(str).TrimEnd('\0');
        victimInfo.level = os.unmarshal_byte();
        victimInfo.prof = os.unmarshal_byte();
        victimInfo.gender = os.unmarshal_byte();
        victimInfo.src_cluster_id = os.unmarshal_int();
        killerInfo.roleId = os.unmarshal_long();
        // NPC的话
        if (killerInfo.roleId == 0)
            return;
        // Skipped entirely when the killer id is zero, so faction, name and the rest keep the
        // defaults set by new.
        killerInfo.faction = os.unmarshal_int();
        killerInfo.name_len = os.unmarshal_uint();
        byte[] str1 = new byte[killerInfo.name_len];
        for (int i = 0; i< str1.Length; ++i) {
            str1[i] = os.unmarshal_byte();
        }
        killerInfo.name = Encoding.Unicode.GetString(str1).TrimEnd('\0');
        killerInfo.level = os.unmarshal_byte();
        killerInfo.prof = os.unmarshal_byte();
        killerInfo.gender = os.unmarshal_byte();
        killerInfo.src_cluster_id = os.unmarshal_int();
    }        
}
