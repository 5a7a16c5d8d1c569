using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equipment forging: which equipment the host can compose at its level (the compose table, one
/// row a level with the equipment tids of each profession), what composing one needs
/// (EQUIPMENT_COMPOSE_CONFIG) and whether the host has it.
/// </summary>
public class UEEqiupForgeMan
{
    // A row of the compose table: its level and index
    public class EQUIP_LEVEL_ID
    {
        public int level;
        public int index;
    }

    // A material a compose needs and how many the host has
    public class COMPOSE_MATERIAL
    {
        public int itemId;
        public int needNum;
        public int haveNum;
        public bool isAlternative;
    }

    private static UEEqiupForgeMan msInstance = null;

    public static UEEqiupForgeMan GetInstance()
    {
        if (msInstance == null)
        {
            msInstance = new UEEqiupForgeMan();
        }
        return msInstance;
    }

    /// <summary>
    /// The compose rows at or below the host's level.
    /// </summary>
    public List<EQUIP_LEVEL_ID> GetComposeMatchTypes()
    {
        List<EQUIP_LEVEL_ID> ret = new List<EQUIP_LEVEL_ID>();
        List<UIDataCompose> rows = UIDataUtil.GetLstCompose();
        int level = UEGlobal.GetHostPlayerLevel();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            if (rows[i].lv <= level)
            {
                EQUIP_LEVEL_ID id = new EQUIP_LEVEL_ID();
                id.level = rows[i].lv;
                id.index = i;
                ret.Add(id);
            }
        }
        return ret;
    }

    /// <summary>
    /// The equipment of a compose row for the host's profession (1 warrior, 2 demon, 3 mage,
    /// 4 dancer, 5 archer), from its comma separated tid list; null when there is none.
    /// </summary>
    public List<EQUIPMENT_ESSENCE> GetProfessionEquip(EQUIP_LEVEL_ID levelId)
    {
        List<UIDataCompose> rows = UIDataUtil.GetLstCompose();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (rows == null || host == null || levelId == null || levelId.index < 0 || levelId.index >= rows.Count)
        {
            return null;
        }
        UIDataCompose row = rows[levelId.index];
        string tids = null;
        switch (host.Profession)
        {
            case 1: tids = row.warriorEquips; break;
            case 2: tids = row.demonEquips; break;
            case 3: tids = row.mageEquips; break;
            case 4: tids = row.dangerEquips; break;
            case 5: tids = row.archerEquips; break;
        }
        if (string.IsNullOrEmpty(tids))
        {
            return null;
        }
        List<EQUIPMENT_ESSENCE> ret = new List<EQUIPMENT_ESSENCE>();
        string[] parts = tids.Split(',');
        for (int i = 0; i < parts.Length; i++)
        {
            uint tid;
            if (uint.TryParse(parts[i].Trim(), out tid))
            {
                EQUIPMENT_ESSENCE ess = UEDataUtil.GetEquipEssence(tid);
                if (ess != null)
                {
                    ret.Add(ess);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// What composing ess needs: materials gets every material with the count held; mainEnough
    /// is set when the main materials are all there, altEnough when each short one can be made up
    /// by its alternative, moneyEnough when the host has the compose money. withAlternative adds
    /// the alternatives to the list; showTip tells what is short.
    /// </summary>
    public void CheckComposeCondition(EQUIPMENT_ESSENCE ess, bool withAlternative, bool showTip, ref List<COMPOSE_MATERIAL> materials,
        ref bool mainEnough, ref bool altEnough, ref bool moneyEnough)
    {
        materials = new List<COMPOSE_MATERIAL>();
        mainEnough = false;
        altEnough = false;
        moneyEnough = false;
        if (ess == null)
        {
            return;
        }
        DATA_TYPE dt;
        EQUIPMENT_COMPOSE_CONFIG conf = UEGlobal.GetDataMan().GetData(ess.compose_conf_id, ID_SPACE.ID_SPACE_CONFIG, out dt) as EQUIPMENT_COMPOSE_CONFIG;
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (conf == null || packSet == null)
        {
            return;
        }
        mainEnough = true;
        altEnough = true;
        for (int i = 0; i < conf.require_items.Length; i++)
        {
            EQUIPMENT_COMPOSE_CONFIG.REQUIRE_ITEM req = conf.require_items[i];
            if (req.item_id <= 0 || req.item_count <= 0)
            {
                continue;
            }
            COMPOSE_MATERIAL mat = new COMPOSE_MATERIAL();
            mat.itemId = req.item_id;
            mat.needNum = req.item_count;
            mat.haveNum = packSet.GetItemNum((uint)req.item_id);
            materials.Add(mat);
            if (mat.haveNum >= mat.needNum)
            {
                continue;
            }
            mainEnough = false;
            int altHave = req.alternative_item_id > 0 ? packSet.GetItemNum((uint)req.alternative_item_id) : 0;
            if (req.alternative_item_id <= 0 || altHave < req.alternative_item_count)
            {
                altEnough = false;
            }
            if (withAlternative && req.alternative_item_id > 0)
            {
                COMPOSE_MATERIAL alt = new COMPOSE_MATERIAL();
                alt.itemId = req.alternative_item_id;
                alt.needNum = req.alternative_item_count;
                alt.haveNum = altHave;
                alt.isAlternative = true;
                materials.Add(alt);
            }
        }
        if (mainEnough)
        {
            altEnough = false;
        }
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        moneyEnough = treasure != null && treasure.CheckMoney(ess.money_compose, showTip);
        if (showTip && !mainEnough && !altEnough)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_COMPOSE_LACK_ITEM"), DlgTipMan.MessageType.ERROR, false);
        }
    }
}
