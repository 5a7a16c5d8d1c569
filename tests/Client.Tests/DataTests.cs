/*
 * Each test reads the client's shipped data back through the same lookups its dialogs use: record
 * fields, every XML config kind, the string maps and the name check. Three tests start the client
 * in-process and reset the player loop when they end. The last test needs no client: it writes a
 * string into a marshal buffer and a scene controller into a temp file, then reads both back.
 */
using System;
using UnityEngine;
using Xunit;

// The shipped data: records (Resources/Data), XML configs (Resources/LoaclConfig) and string maps
// (Resources/Text), read through the started client as its dialogs read them
public class DataTests
{
    /// <summary>
    /// No game server is started and only one frame is run, since nothing here goes over the
    /// network. These tests count on that single frame being enough for the data managers to have
    /// read their files.
    /// </summary>
    static void StartClient()
    {
        PlayerLoop.Reset();
        Player.Start();
        PlayerLoop.RunFrame();
    }

    [Fact]
    public void RecordsReadAsShipped()
    {
        StartClient();

        // VIP_CONFIG 1478, one line a level: need_charge, portrait_path, auction_tax ...
        VIP_CONFIG vip = UEDataUtil.GetVipConfig();
        Assert.Equal(1478u, vip.id);
        Assert.Equal(60, vip.level_conf[1].need_charge);
        Assert.Equal(1000000, vip.level_conf[20].need_charge);
        Assert.Equal(0.09f, vip.level_conf[2].auction_tax);
        Assert.Equal(150, vip.level_conf[20].friends_max);

        // an item's name from its header and its icon from ITEM_PROP.icon_path through paths.txt
        Assert.Equal("Iron Sword", UEDataUtil.GetItemName(1001));
        Assert.Equal("iron_sword", UEDataUtil.GetFileIcon(1001));
        Assert.Equal("Reinforce Stone", UEDataUtil.GetItemName(3001));
        Assert.Equal(18, UEDataUtil.GetEquipEssence(1001).max_dmg);

        // a missing id, or an id of another space, gives null and DT_INVALID; the item helpers an empty name
        DATA_TYPE dt;
        Assert.Null(UEGlobal.GetDataMan().GetData(9999, ID_SPACE.ID_SPACE_ESSENCE, out dt));
        Assert.Equal(DATA_TYPE.DT_INVALID, dt);
        // 1478 is the VIP config's own id, yet asked for in the essence space it still gives null,
        // so a lookup matches the id only within the space it is given.
        Assert.Null(UEGlobal.GetDataMan().GetData(1478, ID_SPACE.ID_SPACE_ESSENCE, out dt));
        Assert.Null(UEDataUtil.GetEquipEssence(9999));
        // The item helpers turn a missing record into an empty string rather than null.
        Assert.Equal(string.Empty, UEDataUtil.GetItemName(9999));

        // Resetting the loop here lets the next test's StartClient begin from a fresh client
        // instead of this one's state.
        PlayerLoop.Reset();
    }

    [Fact]
    public void EachXmlConfigParsesItsShippedFile()
    {
        StartClient();
        UEXmlConfigMan man = UEXmlConfigMan.GetInstance();
        foreach (UEXmlConfigMan.ConfigType type in Enum.GetValues(typeof(UEXmlConfigMan.ConfigType)))
        {
            // Asking for the common base type lets one loop cover every ConfigType without knowing
            // each one's class. A kind whose file fails to parse makes the test fail, with that
            // kind's name in the message.
            Assert.True(man.GetConfig<UEXmlConfigBase>(type) != null, type + " did not load");
        }

        InstanceInfo capital = man.GetConfig<UEInstance>(UEXmlConfigMan.ConfigType.Instance).GetInstanceInfo(4);
        Assert.Equal("Capital", capital.Name);
        Assert.Equal(1, capital.needLv);
        Assert.Equal(10, man.GetConfig<UEItemPriceConf>(UEXmlConfigMan.ConfigType.ItemPrice).GetPrice(3001));
        Assert.Equal("create_prof2_f", man.GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole).GetCreateRoleInfo(2, 1).icon);
        UEHomeInstanceConf.HouseInfo house = man.GetConfig<UEHomeInstanceConf>(UEXmlConfigMan.ConfigType.HomeInstanceConf).houseInfo[0];
        Assert.Equal(9, house.cellXMax);
        Assert.Equal(3u, house.forbidCells[0].Mask);
        Assert.Equal(30, man.GetConfig<UESystemSettingConfig>(UEXmlConfigMan.ConfigType.SystemSetting).GetDetailSetting(2).PlayerMaxShowNum);
        Assert.Equal(7, man.GetConfig<UEChargeConf>(UEXmlConfigMan.ConfigType.Charge).GetChargeItemData("month_card").activityID);
        Assert.Equal(101, man.GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut).GetSkillShortcutByProfessionAndBranch(2, 1).id);
        Assert.NotNull(man.GetConfig<UEBuffLevelShowConfig>(UEXmlConfigMan.ConfigType.BuffLevelShow).GetBuffBtnShowInfo(5002));
        Assert.Equal(1, man.GetConfig<UEUIEventConf>(UEXmlConfigMan.ConfigType.UEUIEventConf).GetIDByPath("DlgMain/BagBtn"));
        Assert.Equal(4001u, man.GetConfig<UEGemComposeConf>(UEXmlConfigMan.ConfigType.GemCompose).typeList[0].Gems[0].matrrialGemId);
        Assert.Equal("glow_gold", man.GetConfig<UEWeaponEnhanceConf>(UEXmlConfigMan.ConfigType.WeaponEnhance).GetSettingByProfAndLv(2, 2).effectTex);
        Assert.Equal(100, man.GetConfig<UEClientSpecialConf>(UEXmlConfigMan.ConfigType.UEClientSpecialConf).PlayerMaxLevel);
        Assert.Equal("Frost Wyrm", man.GetConfig<UEUIMiscConf>(UEXmlConfigMan.ConfigType.UIMiscConf).LstLeagueBossConf[1].bossName);
        Assert.Equal("DlgHomeFurnitureShop", man.GetConfig<UELinkOperateConfig>(UEXmlConfigMan.ConfigType.LinkOperate).GetLinkInfoById(1).GetAttribute("dialog"));

        PlayerLoop.Reset();
    }

    [Fact]
    public void StringMapsAndTheNameCheck()
    {
        StartClient();

        Assert.Equal("Diamonds", UEGlobal.GetString("CASH"));
        Assert.Equal("\n", UEGlobal.GetString("NEWLINE"));
        // An unknown key comes back as the key itself rather than as null or an empty string.
        Assert.Equal("NO_SUCH_KEY", UEGlobal.GetString("NO_SUCH_KEY"));
        Assert.Equal("This account has logged in elsewhere", UEGlobal.GetNetErrorMsg(GNET.NET_ERROR.ERR_MULTI_LOGIN));

        // BadNames.txt then BadWords.txt, each matched as a part of the name
        Assert.False(UEGlobal.CheckNameBadWords("SystemHero"));
        Assert.False(UEGlobal.CheckNameBadWords("Bullshitter"));
        Assert.True(UEGlobal.CheckNameBadWords("Hero"));

        PlayerLoop.Reset();
    }

    // what the client writes reads back: a string after its byte count, a scene controller's name
    [Fact]
    public void WrittenStringsAndControllerNamesReadBack()
    {
        // The count written before the string is in bytes, not characters: "Hero" has four
        // characters at two bytes each, so 8 is read first.
        Assert.Equal(8, UEDataUtil.MarshalString("Hero").unmarshal_int());

        string path = System.IO.Path.GetTempFileName();
        // The same file object is used for both the write and the read, so the controller's name
        // is stored and read in this one encoding.
        BelraVex.UEBinaryFile file = new BelraVex.UEBinaryFile(System.Text.Encoding.Unicode);
        BelraVex.UEScnCtrl ctrl = new BelraVex.UEScnCtrl();
        ctrl.Name = "North gate";
        ctrl.RepeatActived = 3;
        Assert.True(file.OpenWrite(path, BelraVex.OPEN_MODE.OPEN_WRITE_CREATE));
        ctrl.Save(file);
        // Closing before ReadAllBytes makes sure the saved bytes are on disk when the file is read
        // back.
        file.Close();
        BelraVex.UEScnCtrl read = new BelraVex.UEScnCtrl();
        file.OpenRead(System.IO.File.ReadAllBytes(path));
        Assert.True(read.Load(file, 3u));
        Assert.Equal("North gate", read.Name);
        Assert.Equal(3, read.RepeatActived);
        System.IO.File.Delete(path);
    }
}
