/*
 * Turns incoming chat-related server protocols into client chat output. RegisterPrtclChat binds
 * eight protocol types to private static handlers. Each handler first checks that a session exists
 * and returns 1 if not. It then casts the protocol and either posts text through
 * UEGlobal.AddChatMessage or AddFriendChatMessage, or reports a failing retcode with
 * NotifyNetError. Public and world chat share HandleChatMsg: HandleSpecialChatSrc first claims
 * sender ids 0 to 14 as typed broadcasts that unmarshal their own payload layouts, and other
 * senders go to ShowNPCChat or are posted as player text with an attached item, while the friend
 * and private chat handlers keep the chat manager's per-friend history and unread state in step.
 */
using System;
using System.Text;
using UnityEngine;
using GNET;
using GNET.Common;
using Rpcdata = GNET.Rpcdata;

public class UEPrtclChat
{
    /// <summary>
    /// Handler for ChatMessage. It passes null as the name octets, so a player whose name is not
    /// known locally cannot fall back to a packet-carried name and goes down the brief-info request
    /// path in HandleChatMsg.
    /// </summary>
    private static int On_Protocol_ChatMessage(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        ChatMessage chatMsg = (ChatMessage)protocol;

        int anResult = HandleChatMsg(chatMsg.msg, chatMsg.channel, chatMsg.src_roleid, chatMsg.emotion, chatMsg.data, chatMsg.src_vip, null);

        return anResult;
    }

    /// <summary>
    /// Same as the ChatMessage handler, except that WorldChat carries the sender's name and names
    /// its sender field roleid rather than src_roleid. HandleChatMsg uses that name when the local
    /// lookup returns nothing.
    /// </summary>
    private static int On_Protocol_WorldChat(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        WorldChat chat = (WorldChat)protocol;

        int anResult = HandleChatMsg(chat.msg, chat.channel, chat.roleid, chat.emotion, chat.data, chat.src_vip, chat.name);

        return anResult;
    }

    /// <summary>
    /// Rebuilds an inventory item attached to a chat message. Returns null when the octets cannot
    /// be turned into a little-endian stream, when they are empty, when cmd_id is anything but 0,
    /// or when CreateItem yields nothing. Callers pass that null straight on as no attached item.
    /// </summary>
    private static UEIvtrItem GenerateIvtrInfoFromOctets(Octets octets)
    {
        OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(octets);
        if (os == null || octets.size() <= 0)
            return null;

        ChatEquipItemS2C item = new ChatEquipItemS2C();
        item.Unmarshal(os);

        UEIvtrItem info = null;

        if (item.cmd_id == 0)
        {
            // Count is fixed at 1 and no content bytes are passed here; the item's content is
            // applied afterwards by SetItemInfo.
            info = UEIvtrItem.CreateItem((uint)item.type, (uint)item.expire_date, 1, null);
            if (info != null)
            {
                info.SetItemInfo(item.content);
                info.BindState = item.state;
                // Called last, so it runs after content and bind state have been set on the item.
                info.UpdateInfoMD5();
            }
        }

        return info;
    }

    /// <summary>
    /// Shared path for ChatMessage and WorldChat. Returns 0 when the message was consumed, either
    /// as a special source or by being posted. Returns 2 when a player's name is not yet known: a
    /// brief-info request goes out, and this call does not add the message to chat.
    /// </summary>
    private static int HandleChatMsg(Octets msgOct, byte channel, long src_roleid, byte emotion, Octets data, byte vip, Octets nameOct)
    {
        // HandleSpecialChatSrc returns true for any sender id from 0 to 14, and this method then
        // stops with 0.
        if (HandleSpecialChatSrc(msgOct, channel, src_roleid, emotion, data))
            return 0;

        String msg = UEDataUtil.UnmarshalString(msgOct);

        if (src_roleid == 0)
        {
            msg = ReplaceKeyAndParams(msg);
            UEGlobal.AddChatMessage(msg, (UENetDef.ChatChannel)channel, src_roleid, null, 0, emotion, null, -1, vip);
        }
        else
        {
            // Other ids are classified by UENetDef. An id that is neither NPC nor player produces
            // no message and still returns 0.
            if (UENetDef.IsNPCID(src_roleid))
            {
                ShowNPCChat(msg, src_roleid, (UENetDef.ChatChannel)channel);
            }
            else if (UENetDef.IsPlayerID(src_roleid))
            {
                String playerName = UEGlobal.GetPlayerName(src_roleid, false);
                // The packet-carried name is only a fallback; a locally known name wins.
                // ChatMessage passes null here.
                if (String.IsNullOrEmpty(playerName) && nameOct != null && nameOct.size() > 0)
                {
                    playerName = UEDataUtil.UnmarshalString(nameOct);
                }

                if (String.IsNullOrEmpty(playerName))
                {
                    UEGlobal.GetSession().RequestPlayerBriefInfo(src_roleid);
                    return 2;
                }

                // Item data is decoded only after the sender name is settled, and may be null when
                // nothing valid is attached.
                UEIvtrItem info = GenerateIvtrInfoFromOctets(data);
                UEGlobal.AddChatMessage(msg, (UENetDef.ChatChannel)channel, src_roleid, playerName, 0, emotion, info, -1, vip);
            }
        }

        return 0;
    }

    /// <summary>
    /// Interprets sender ids 0 to 14 as CHAT_SRC_TYPE values, each with its own payload layout read
    /// in order from msgOct or data. Returns false only for ids outside that range. For each id
    /// inside it the method returns true, even when the payload is empty and the case breaks out
    /// early, so such a message is consumed with no output. The unmarshal calls in each case must
    /// stay in wire order: reading a field out of turn, or skipping one, shifts every later read.
    /// </summary>
    private static bool HandleSpecialChatSrc(Octets msgOct, byte channel, long src_roleid, byte emotion, Octets data)
    {
        if (src_roleid < 0 || src_roleid >= 15)
            return false;

        // The range check above keeps this cast within 0..14. Ids in that range with no case of
        // their own go to default.
        CHAT_SRC_TYPE type = (CHAT_SRC_TYPE)(int)src_roleid;
        switch (type)
        {
            case CHAT_SRC_TYPE.MSG_RENAME:
                {
                    // Rename notice: data holds a role id, a short, then the new name bytes. The
                    // name is written to the player-info cache so later lookups by role id can
                    // find it. Nothing is posted to chat.
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || data.size() <= 0)
                        break;

                    long roleid = os.unmarshal_long();
                    short retcode = os.unmarshal_short();
                    Octets nameOct = new Octets(os.unmarshal_bytes());
                    string playerName = UEDataUtil.UnmarshalString(nameOct);
                    if (UEGlobal.GetPlayerInfoCache() != null)
                    {
                        UEGlobal.GetPlayerInfoCache().CachePlayerName(roleid, playerName, true);
                    }
                }
                break;

            case CHAT_SRC_TYPE.MSG_GM_BROADCAST:
                {
                    // The stream is built only to test the payload; the text itself is
                    // unmarshalled from msgOct directly and posted to the world channel.
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (os == null || msgOct.size() <= 0)
                        break;

                    String msg = UEDataUtil.UnmarshalString(msgOct);
                    UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.WORLD, -1);
                }
                break;

            case CHAT_SRC_TYPE.MSG_LUCKY_DRAW:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || data.size() <= 0)
                        break;

                    // 协议格式： content, textid, itemtype, type, playername [, itembase]
                    int nTextID = os.unmarshal_int();
                    // nTextID selects the template text. Its {0} receives the player name and {1}
                    // the item or servant name, as formatted further down.
                    uint nTypeID = (uint)os.unmarshal_int();
                    UELottery.ResultType eResultType = (UELottery.ResultType)os.unmarshal_int();
                    UEIvtrItem itemInfo = null;

                    // Results of any other type read nothing more and post nothing.
                    if (eResultType == UELottery.ResultType.Item || eResultType == UELottery.ResultType.Servant)
                    {
                        String playerName = os.unmarshal_String("Unicode");
                        string resultItemName = UEGlobal.GetDataMan().GetTextByID((uint)nTextID);
                        String itemName = null;

                        if (eResultType == UELottery.ResultType.Item)
                        {
                            // Item payload: expiry, then a ushort length and that many content
                            // bytes, copied one at a time into a buffer of exactly that size. A
                            // length of 0 yields an empty buffer.
                            uint expireTime = os.unmarshal_uint();
                            ushort itemSize = os.unmarshal_ushort();
                            byte[] octet = new byte[itemSize];
                            for (int i = 0; i < octet.Length; ++i)
                            {
                                octet[i] = os.unmarshal_byte();
                            }

                            itemInfo = UEIvtrItem.CreateItem(nTypeID, expireTime, 1, octet);

                            // The link item's text is what appears in the message. If the link
                            // item cannot be created, the name is left empty rather than null.
                            UELinkIvtrItem linkItem = UELinkIvtrItem.CreateLinkItem(itemInfo);
                            itemName = (linkItem != null) ? linkItem.GetText() : string.Empty;
                        }

                        else if (eResultType == UELottery.ResultType.Servant)
                        {
                            object config = null;
                            DATA_TYPE dt = DATA_TYPE.DT_INVALID;
                            // Only a servant config id produces a name. Any other data type leaves
                            // itemName null, which String.Format renders as empty.
                            config = UEGlobal.GetDataMan().GetData(nTypeID, ID_SPACE.ID_SPACE_CONFIG, out dt);
                            if (dt == DATA_TYPE.DT_SERVANT_CONFIG)
                            {
                                // A servant from the host's own list is preferred; otherwise a
                                // fresh ServantItem is built from the id just to read its name.
                                UEHostServant.ServantItem servant = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetServantItem(nTypeID) : null;
                                if (servant == null)
                                {
                                    servant = UEHostServant.ServantItem.CreateServantItem(nTypeID);
                                }

                                if (servant != null)
                                {
                                    itemName = servant.GetName();
                                }
                            }
                        }

                        // When the lottery dialog is open and the winner's name equals the host
                        // player's name, the broadcast is held back from chat. It is queued with
                        // its item in the lottery's ResultChatInfos instead.
                        bool needShowChat = true;
                        DlgLottery dlg = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
                        if (dlg != null && dlg.IsShow())
                        {
                            String strHostName = UEGlobal.GetHostPlayerName();
                            if (strHostName.Equals(playerName))
                                needShowChat = false;
                        }

                        String strMsg = String.Format(resultItemName, playerName, itemName);
                        if (needShowChat)
                            UEGlobal.AddChatMessage(strMsg, UENetDef.ChatChannel.WORLD, -1, null, 0, 0, itemInfo);
                        else
                        {
                            // If there is no lottery object at this point, the held-back message
                            // is dropped.
                            if (UEGlobal.GetLottery() != null)
                            {
                                UELottery.LotteryResultChatInfo curResultInfo = new UELottery.LotteryResultChatInfo();
                                curResultInfo.Msg = strMsg;
                                curResultInfo.Item = itemInfo;
                                UEGlobal.GetLottery().ResultChatInfos.Add(curResultInfo);
                            }
                        }
                    }
                }
                break;

            case CHAT_SRC_TYPE.MSG_TASK:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || data.size() <= 0)
                        break;

                    // roleid and itemId are read only to move past them. The sender name and task
                    // description id build the text, and the channel comes from the payload rather
                    // than the protocol.
                    long roleid = os.unmarshal_long();
                    Octets nameOct = os.unmarshal_Octets();
                    String playerName = UEDataUtil.UnmarshalString(nameOct);
                    uint itemId = os.unmarshal_uint();
                    int taskDesID = os.unmarshal_int();
                    byte channelValue = os.unmarshal_byte();

                    UETaskMan taskman = UEGlobal.GetTaskMan();
                    // The name is prefixed directly to the task description text, with no
                    // separator added here.
                    string message = playerName + taskman.GetTaskDesStringByID((uint)taskDesID, 0u);
                    UEGlobal.AddChatMessage(message, (UENetDef.ChatChannel)channelValue, -1, null, 0, 0, null);
                }
                break;

            case CHAT_SRC_TYPE.MSG_LEAGUE_MEMBER_DEATH:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (os == null || msgOct.size() <= 0)
                        break;

                    //消息格式：{倒下的盟友名字（含百族、地位）}倒下了，你可以前往前往{位置坐标}#A00FF【倒下的盟友名字】#n位置{瞬移按钮瞬移指令1A#}。
                    int line = os.unmarshal_int();
                    // Layout after line: map id, three floats for x, y and z, a caste byte, and
                    // the fallen member's name.
                    int mapId = os.unmarshal_int();
                    Vector3 pos = new Vector3();
                    pos.x = os.unmarshal_float();
                    pos.y = os.unmarshal_float();
                    pos.z = os.unmarshal_float();
                    byte caste = os.unmarshal_byte();
                    string casteName = UELeagueUtils.GetCasteName(caste);
                    string playerName = os.unmarshal_String("Unicode");
                    // The coordinate link carries position, map and line, and its text is embedded
                    // as argument {3}. Arguments {0} to {2} are caste name, player name and line.
                    UELinkCoordBase linkCoord = UELinkCoordBase.CreateLinkItem(UEEditItemType.AnnounceCoord, pos, mapId, line);
                    string message = string.Format(UEGlobal.GetString("CHAT_LEAGUE_DEATH_MSG"), casteName, playerName, line, linkCoord.GetText());
                    UEGlobal.AddChatMessage(message, UENetDef.ChatChannel.LEAGUE, -1);
                    break;
                }

            case CHAT_SRC_TYPE.MSG_RECEIVE_FLOWER:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || data.size() <= 0)
                        break;

                    // Layout: receiver name, sender name, flower count.
                    string sRecvName = os.unmarshal_String("Unicode");
                    string sSendName = os.unmarshal_String("Unicode");
                    int nFlowerNum = os.unmarshal_int();

                    string message = string.Format(UEGlobal.GetString("CHAT_SEND_FLOWER_BROADCAST"), sRecvName, sSendName, nFlowerNum);
                    UEGlobal.AddChatMessage(message, UENetDef.ChatChannel.WORLD, -1);

                    // Above the configured send_flowers[2] value, the flower dialog is also opened
                    // with its tip hidden and an effect played for this count. At or below it,
                    // only the world message appears.
                    if (nFlowerNum > UEDataUtil.GetSpecialIDConfig().send_flowers[2])
                    {
                        DlgFlowerReceive dlgFlower = UEGlobal.GetUIMan().OpenDialog<DlgFlowerReceive>(false);
                        if (dlgFlower != null)
                        {
                            dlgFlower.ShowTip(false);
                            dlgFlower.PlayEffect(nFlowerNum);
                        }
                    }
                }
                break;

            case CHAT_SRC_TYPE.MSG_INSTANCE_OPEN_REQ:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (os == null || os.size() <= 0)
                        break;

                    // Not a chat message: the error code, role id, instance type and instance id
                    // go to the host player's team dungeon error handling. Nothing happens if
                    // there is no host player.
                    NET_ERROR err = (NET_ERROR)os.unmarshal_int();
                    long nRoleId = os.unmarshal_long();
                    int nInstanceType = os.unmarshal_int();
                    int nInstanceId = os.unmarshal_int();

                    if (UEGlobal.GetHostPlayer() != null)
                    {
                        UEGlobal.GetHostPlayer().HandleTeamDungeonError(err, nRoleId, nInstanceType, nInstanceId);
                    }
                }
                break;

            case CHAT_SRC_TYPE.MSG_TEAM_LOOT:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || os.size() <= 0)
                        break;

                    // Layout: role id, map id, item type, expiry, count, then a ushort content
                    // length followed by that many bytes. The count is read to keep the stream
                    // aligned; the item is created with count 1.
                    long nRoleId = os.unmarshal_long();
                    int nMapID = os.unmarshal_int();
                    uint nItemType = os.unmarshal_uint();
                    uint nExpireTime = os.unmarshal_uint();
                    uint nItemCount = os.unmarshal_uint();
                    ushort nContentSize = os.unmarshal_ushort();

                    byte[] octet = new byte[nContentSize];
                    for (int i = 0; i < octet.Length; ++i)
                    {
                        octet[i] = os.unmarshal_byte();
                    }

                    UEIvtrItem itemInfo = UEIvtrItem.CreateItem(nItemType, nExpireTime, 1, octet);

                    UELinkIvtrItem linkItem = UELinkIvtrItem.CreateLinkItem(itemInfo);
                    string itemName = (linkItem != null) ? linkItem.GetText() : string.Empty;
                    string message = null;

                    // The host's own loot uses a template without a name. Other members' names are
                    // looked up with GetPlayerName and placed ahead of map id and item link.
                    if (nRoleId == UEGlobal.GetHostPlayerID())
                    {
                        message = string.Format(UEGlobal.GetString("CHAT_SELF_MEMBER_LOOT"), nMapID, itemName);
                    }

                    else
                    {
                        message = string.Format(UEGlobal.GetString("CHAT_TEAM_MEMBER_LOOT"), UEGlobal.GetPlayerName(nRoleId, true), nMapID, itemName);
                    }

                    UEGlobal.AddChatMessage(message, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, itemInfo);
                }
                break;

            case CHAT_SRC_TYPE.MSG_LEAGUE_BOSS_ACTIVITY_START:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || os.size() <= 0)
                        break;

                    // Layout: line name, activity name, ladder byte, line, map id, x/y/z floats,
                    // then the monster config id.
                    string lineName = os.unmarshal_String("Unicode");
                    string activityName = os.unmarshal_String("Unicode");
                    byte ladder = os.unmarshal_byte();
                    int line = os.unmarshal_int();
                    int mapId = (int)os.unmarshal_uint();
                    Vector3 pos = new Vector3();
                    pos.x = os.unmarshal_float();
                    pos.y = os.unmarshal_float();
                    pos.z = os.unmarshal_float();
                    uint mapMonsterId = os.unmarshal_uint();

                    string monsterName = string.Empty;

                    DATA_TYPE monsterDT;
                    // The as-cast yields null for any config that is not a MONSTER_CONFIG, which
                    // leaves the monster name empty.
                    var config = UEGlobal.GetDataMan().GetData(mapMonsterId, ID_SPACE.ID_SPACE_CONFIG, out monsterDT) as MONSTER_CONFIG;
                    if (config != null)
                    {
                        monsterName = config.name;
                    }

                    string casteName = UELeagueUtils.GetCasteName(ladder);
                    UELinkCoordBase linkCoord = UELinkCoordBase.CreateLinkItem(UEEditItemType.AnnounceCoord, pos, mapId, line);
                    string message = string.Format(UEGlobal.GetString("CHAT_LEAGUE_BOSS_START"), lineName, casteName, activityName, linkCoord.GetText(), monsterName);
                    UEGlobal.AddChatMessage(message, UENetDef.ChatChannel.WORLD, -1);
                    break;
                }

            case CHAT_SRC_TYPE.MSG_LEAGUE_HELP_SACRIFICE:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (os == null || msgOct.size() <= 0)
                        break;

                    // Layout: role id, altar id, sacrifice id, timestamp, name, then an altar
                    // token. All six are read in order even though the timestamp is not used
                    // afterwards.
                    long nRoleId = os.unmarshal_long();
                    int altarID = os.unmarshal_int();
                    int sacrificeId = os.unmarshal_int();
                    long timestamp = os.unmarshal_long();
                    string name = os.unmarshal_String("Unicode");
                    int altarOperateToken = os.unmarshal_int();

                    // Builds a clickable help item from role, sacrifice, altar and token. The
                    // requester's name is cached so that lookups by role id can resolve it.
                    UESacrificeHelp linkHelp = UEEditItemBase.CreateItem(UEEditItemType.Sacrifice) as UESacrificeHelp;
                    linkHelp.RoleId = nRoleId;
                    if (UEGlobal.GetPlayerInfoCache() != null)
                    {
                        UEGlobal.GetPlayerInfoCache().CachePlayerName(nRoleId, name, true);
                    }
                    linkHelp.SacrificeId = sacrificeId;
                    linkHelp.AltarId = altarID;
                    linkHelp.AltarToken = altarOperateToken;
                    if (UEGlobal.GetDataMan() != null)
                    {
                        DATA_TYPE dt;
                        SACRIFICE_CONFIG config = UEGlobal.GetDataMan().GetData((uint)sacrificeId, ID_SPACE.ID_SPACE_CONFIG, out dt) as SACRIFICE_CONFIG;
                        if (config != null)
                        {
                            // The message is posted only when the sacrifice config and its item
                            // both resolve. Its text is the formatted request with name, count and
                            // item name, and CreateContent runs before GetText reads it.
                            UEIvtrItem item = UEIvtrItem.CreateItem((uint)config.info.ItemId, 0, config.info.ItemCount, null);
                            if (item != null)
                            {
                                linkHelp.Name = string.Format(UEGlobal.GetString("SACRIFICE_RELEASE_HELP"), name,
                                    config.info.ItemCount, item.Name);
                                linkHelp.CreateContent();
                                UEGlobal.AddChatMessage(linkHelp.GetText(), UENetDef.ChatChannel.LEAGUE, -1);
                            }
                        }
                    }

                    // If the host player is the one who asked for help, a notify is shown whether
                    // or not the chat line was posted.
                    if (nRoleId == UEGlobal.GetHostPlayerID())
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_RELEASE_HELP_OK"), DlgTipMan.MessageType.ERROR, false);
                    }

                    break;
                }

            case CHAT_SRC_TYPE.MSG_LEAGUE_HELP_SACRIFICE_RE:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (os == null || msgOct.size() <= 0)
                        break;

                    // Layout: helper id, altar id, sacrifice id, timestamp, helper name, then
                    // consumer name.
                    long nHelperRID = os.unmarshal_long();
                    int altarID = os.unmarshal_int();
                    int sacrificeId = os.unmarshal_int();
                    long timestamp = os.unmarshal_long();
                    string helperName = os.unmarshal_String("Unicode");
                    string comsumerName = os.unmarshal_String("Unicode");

                    UESacrificeMan sacrificeMan = UEGlobal.GetSacrificeMan();
                    DATA_TYPE dt;
                    SACRIFICE_CONFIG config = UEGlobal.GetDataMan().GetData((uint)sacrificeId, ID_SPACE.ID_SPACE_CONFIG, out dt) as SACRIFICE_CONFIG;
                    if (config != null)
                    {
                        string name = UEDataUtil.GetItemName((uint)config.info.ItemId);
                        int nCount = config.info.ItemCount;
                        // Posted to the league channel only when the item name is non-empty and
                        // the configured count is positive.
                        if (!string.IsNullOrEmpty(name) && nCount > 0)
                        {
                            UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("SACRIFICE_RE_IN_LEAGUE_CHANNEL"), helperName, comsumerName, name, nCount), UENetDef.ChatChannel.LEAGUE, -1);
                        }
                    }

                    break;
                }

            case CHAT_SRC_TYPE.MSG_HOME_NEW_WORLD_OPEN:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || data.size() <= 0)
                    {
                        break;
                    }

                    // Only the instance id is carried. Its display name comes from instance config
                    // and stays null if the lookup fails, which String.Format renders as empty.
                    // Nothing is posted unless the link item is created.
                    int iInsId = os.unmarshal_int();
                    string strInsName = null;
                    UEHomeNewWorldOpenMsg linkItem = UEHomeNewWorldOpenMsg.CreateLinkItem(UEEditItemType.HomeNewWorld, iInsId);
                    if (linkItem != null)
                    {
                        UEInstance insMan = UEGlobal.GetInsanceConf();
                        if (insMan != null)
                        {
                            InstanceInfo info = insMan.GetInstanceInfo(iInsId);
                            if (info != null)
                            {
                                strInsName = info.Name;
                            }
                        }

                        UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("HOME_NEWWOLRD_BROAD"), strInsName, linkItem.GetText()), UENetDef.ChatChannel.WORLD, -1);
                    }
                }
                break;

            case CHAT_SRC_TYPE.MSG_HOME_BUY_HOUSE:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || data.size() <= 0)
                    {
                        break;
                    }

                    // Layout: player name, line id, instance id, home id.
                    string strName = os.unmarshal_String("Unicode");
                    int lineId = os.unmarshal_int();
                    int instanceId = os.unmarshal_int();
                    int homeID = os.unmarshal_int();
                    string strInsName = null;
                    UEInstance insMan = UEGlobal.GetInsanceConf();
                    if (insMan != null)
                    {
                        InstanceInfo info = insMan.GetInstanceInfo(instanceId);
                        if (info != null)
                        {
                            strInsName = info.Name;
                        }
                    }

                    UEHomeHouseBuyMsg linkItem = UEHomeHouseBuyMsg.CreateLinkItem(UEEditItemType.HomeHouseBuy, instanceId, homeID);
                    if (linkItem != null)
                    {
                        string strHouseName = null;
                        DATA_TYPE dt;
                        // The house name comes from the HOME_CONFIG's text id; a missing config
                        // leaves it null.
                        HOME_CONFIG home = UEGlobal.GetDataMan().GetData((uint)homeID, ID_SPACE.ID_SPACE_CONFIG, out dt) as HOME_CONFIG;
                        if (home != null)
                        {
                            strHouseName = UEGlobal.GetDataMan().GetTextByID((uint)home.house_id_name);
                        }

                        UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("HOME_HOUSEBUY_BROAD"),
                            strName, lineId, strInsName, strHouseName, linkItem.GetText()), UENetDef.ChatChannel.WORLD, -1);
                    }
                }
                break;

            case CHAT_SRC_TYPE.MSG_HOME_INDOOR_UPDATE:
                {
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(data);
                    if (os == null || data.size() <= 0)
                    {
                        break;
                    }

                    // Layout: line id, world id, indoor id, player name.
                    int lineId = os.unmarshal_int();
                    int worldID = os.unmarshal_int();
                    int indoorID = os.unmarshal_int();
                    string strName = os.unmarshal_String("Unicode");
                    string strTypeName = null;
                    UEIndoorUpdateMsg linkItem = UEIndoorUpdateMsg.CreateLinkItem(UEEditItemType.IndoorUpdate, lineId, worldID, indoorID);
                    if (linkItem != null)
                    {
                        DATA_TYPE dt;
                        INDOOR_CONFIG indoor = UEGlobal.GetDataMan().GetData((uint)indoorID, ID_SPACE.ID_SPACE_CONFIG, out dt) as INDOOR_CONFIG;
                        if (indoor != null)
                        {
                            // The type label is a localized string keyed by HOME_TYPE_ plus the
                            // config's home_type, for example HOME_TYPE_2 for a home_type of 2.
                            strTypeName = UEGlobal.GetString("HOME_TYPE_" + indoor.home_type);
                        }
                        else
                        {
                            strTypeName = string.Empty;
                        }
                    }

                    // The broadcast is only posted when the link item was created.
                    if (linkItem != null)
                        UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("HOME_INDOOR_UPDATE_BROAD"),
                            strName, strTypeName, linkItem.GetText()), UENetDef.ChatChannel.WORLD, -1);
                }
                break;

            default:
                {
                    // A special id with no case of its own is shown as world text after key
                    // replacement. It is also logged as an error together with its type.
                    OctetsStreamLE os = UEDataUtil.ConvertOctetsToLE(msgOct);
                    if (os == null || msgOct.size() <= 0)
                        break;

                    String msg = UEDataUtil.UnmarshalString(msgOct);
                    msg = ReplaceKeyAndParams(msg);
                    UEGlobal.AddChatMessage(msg, UENetDef.ChatChannel.WORLD, -1);
                    BelraVex.UELogMan.LogError("Unhandle Special Chat Src, type == " + type, BelraVex.LoggerFile.LF_DEFAULT);
                }
                break;
        }

        return true;
    }

    static bool IsChatShowBubble(ref string str)
    {
        bool result = str.StartsWith("@bubble");
        if (result)
            str = str.Substring(7);
        return result;
    }

    static bool IsChatReferToTextID(string str, ref int id)
    {
        bool result = str.StartsWith("@");
        if (result)
        {
            str = str.Substring(1);
            if (!int.TryParse(str, out id))
            {
                id = -1;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true for text starting with $dialog. What follows is the talk id, optionally
    /// followed by a comma and dialog text. '$dialog12,hi' gives id 12 and dialogMsg 'hi';
    /// '$dialog12' gives id 12 and leaves dialogMsg unchanged. A non-integer id still returns true
    /// with id -1. Only the first comma splits, so the dialog text may contain more commas.
    /// </summary>
    public static bool IsChatReferToTalkID(string str, ref int id, ref string dialogMsg)
    {
        bool result = str.StartsWith("$dialog");
        if (result)
        {
            str = str.Substring(7);

            int idx = str.IndexOfAny(new char[] { ',' }, 0);
            string strIntValue = string.Empty;
            if (idx >= 0)
            {
                strIntValue = str.Substring(0, idx);
                dialogMsg = str.Substring(idx + 1);
            }
            else
            {
                strIntValue = str;
            }

            if (!int.TryParse(strIntValue, out id))
            {
                id = -1;
            }
        }
        return result;
    }

    public static void ShowNPCChat(String msg, long roleId, UENetDef.ChatChannel channel)
    {
        msg = ReplaceKeyAndParams(msg);
        bool bShowBubble = IsChatShowBubble(ref msg);

        int nTalkID = -1;
        int nTextID = -1;
        string strMsg = "original";
        bool bIsTalk = false;
        string strDialogMsg = string.Empty;
        // A text id is resolved to talk text, which may itself be a $dialog reference; resolved
        // text is shown as is, without ParseText. Plain text that is not a $dialog reference goes
        // through UIUtility.ParseText.
        if (IsChatReferToTextID(msg, ref nTextID))
        {
            strMsg = UEGlobal.GetDataMan().GetTalkTextByID((uint)nTextID);
            bIsTalk = IsChatReferToTalkID(strMsg, ref nTalkID, ref strDialogMsg);
        }
        else
        {
            bIsTalk = IsChatReferToTalkID(msg, ref nTalkID, ref strDialogMsg);
            if (!bIsTalk)
            {
                strMsg = UIUtility.ParseText(msg);
            }
        }

        // A talk reference opens the dialog manager's talk and posts nothing to chat, even when a
        // bubble was requested.
        if (bIsTalk)
        {
            UEDialogMan dialogMan = UEGlobal.GetDialogMan();
            dialogMan.ShowTalk((uint)nTalkID, UETalkType.NONE, strDialogMsg);
        }
        else
        {
            if (bShowBubble)
            {
                // The bubble needs the NPC object to be present locally; without it, only the chat
                // line is added.
                UEObject npc = UEGlobal.GetObj(roleId, 0u);
                if (npc != null)
                {
                    npc.PopInfo(strMsg);
                }
            }

            UEGlobal.AddChatMessage(strMsg, channel, -1);
        }
    }

    /// <summary>
    /// Expands a Lua string-table reference inside msg. Everything before the key mark is kept as a
    /// prefix, and the rest is split on the param mark with empty pieces dropped. The first piece
    /// is the table key and the others become format arguments. With key mark K and param mark P,
    /// 'Hi' + K + 'greet' + P + 'Bob' yields 'Hi' plus the table string for greet formatted with
    /// {0} = 'Bob'. Without config, without a key mark, or when no piece remains, msg is returned
    /// unchanged.
    /// </summary>
    public static string ReplaceKeyAndParams(String msg)
    {
        try
        {
            if (UEGlobal.GetClientSpecialConf() != null)
            {
                string sTableKey = UEGlobal.GetClientSpecialConf().LuaTableKeyMark;
                string sTableParam = UEGlobal.GetClientSpecialConf().LuaTableParamMark;
                int nKeyIndex = msg.IndexOf(sTableKey);
                if (nKeyIndex >= 0)
                {
                    string sMsgPrefix = msg.Substring(0, nKeyIndex);
                    string sTableInfo = msg.Substring(nKeyIndex + sTableKey.Length);
                    // Because empty entries are removed, two adjacent param marks do not produce
                    // an empty argument; the later arguments move down one position.
                    string[] arrTableInfos = sTableInfo.Split(new string[] { sTableParam }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (arrTableInfos != null && arrTableInfos.Length > 0)
                    {
                        string sLuaKey = arrTableInfos[0];
                        string sChatMsg = UEGlobal.GetLuaTableString(sLuaKey);
                        bool bHasExtraInfo = arrTableInfos.Length > 1;
                        if (bHasExtraInfo)
                        {
                            object[] arrExtras = new object[arrTableInfos.Length - 1];

                            for (int i = 0; i < arrExtras.Length; ++i)
                                arrExtras[i] = arrTableInfos[i + 1];

                            // Only reached when there are extra pieces. With just a key, the table
                            // string is used unformatted and its braces are left as they are.
                            sChatMsg = string.Format(sChatMsg, arrExtras);
                        }
                        return sMsgPrefix + sChatMsg;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception, such as a format error when the table string asks for more arguments
            // than were supplied, is logged and the original msg is returned.
            BelraVex.UELogMan.LogError(msg + " ReplaceKeyAndParams Error !\n" + ex.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
        }

        return msg;
    }

    /// <summary>
    /// Reply carrying the stored conversation with one friend. On success, the friend's existing
    /// messages are cleared and replaced, in order, by each entry that is a MessageInfo. The
    /// friend's chat content is then rebuilt once after all are added. A failing retcode is
    /// reported and nothing changes.
    /// </summary>
    private static int On_Protocol_GetMessage_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        GetMessage_Re getMsgRe = (GetMessage_Re)protocol;

        NET_ERROR ret = (NET_ERROR)getMsgRe.retcode;
        if (ret != NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(ret, false);
            return 0;
        }

        if (getMsgRe.messages != null && UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().ClearFriendMsg(getMsgRe.opposite_roleid);

            for (int i = 0; i < getMsgRe.messages.Count; ++i)
            {
                GNET.Rpcdata.MessageInfo oneMsg = getMsgRe.messages[i] as GNET.Rpcdata.MessageInfo;
                if (oneMsg != null)
                {
                    string message = UEDataUtil.UnmarshalString(oneMsg.msg);
                    UEIvtrItem info = GenerateIvtrInfoFromOctets(oneMsg.data);

                    // Unlike AddChatMessageData, this passes true as the fourth argument and keeps
                    // each message's own timestamp.
                    UEGlobal.AddFriendChatMessage(message, (MsgOrientation)oneMsg.orientation, oneMsg.roleid, true, oneMsg.emotion, info, oneMsg.timestamp, oneMsg.src_vip);
                }
            }

            UEGlobal.GetChatMan().RebuildFriendChatContent(getMsgRe.opposite_roleid);
        }

        return 0;
    }

    /// <summary>
    /// Reply to the request that On_Protocol_NotifyNewMessage sends while the friend's chat is
    /// open. Each message is appended rather than replacing the history.
    /// </summary>
    private static int On_Protocol_GetNewMessage_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        GetNewMessage_Re getNewMsgRe = (GetNewMessage_Re)protocol;

        NET_ERROR ret = (NET_ERROR)getNewMsgRe.retcode;
        if (ret != NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(ret, false);
            return 0;
        }

        if (getNewMsgRe.messages != null)
        {
            for (int i = 0; i < getNewMsgRe.messages.Count; ++i)
            {
                GNET.Rpcdata.MessageInfo oneMsg = getNewMsgRe.messages[i] as GNET.Rpcdata.MessageInfo;
                if (oneMsg != null)
                {
                    AddChatMessageData(oneMsg.msg, oneMsg.data, oneMsg.roleid, (MsgOrientation)oneMsg.orientation, oneMsg.emotion, oneMsg.timestamp, oneMsg.src_vip);

                    UEFriendMan friendMan = UEGlobal.GetFriendMan();
                    if (friendMan != null)
                    {
                        // For each message, the friend manager receives a one-entry vector holding
                        // only the sender's role id, with msg left null.
                        GNET.Rpcdata.MessageInfo curMsg = new GNET.Rpcdata.MessageInfo();
                        curMsg.msg = null;
                        curMsg.roleid = oneMsg.roleid;

                        RpcDataVector<GNET.Rpcdata.MessageInfo> friendMsgs = new RpcDataVector<GNET.Rpcdata.MessageInfo>();
                        friendMsgs.Add(curMsg);

                        friendMan.ResetFriendsNewMsgs(friendMsgs);
                    }
                }
            }


            // Rebuilt once after the loop, for the conversation the reply is about.
            UEGlobal.GetChatMan().RebuildFriendChatContent(getNewMsgRe.opposite_roleid);
        }

        return 0;
    }

    /// <summary>
    /// Decodes the text and any attached item and appends them to the friend chat. Returns the
    /// ChatMsg that AddFriendChatMessage produced, so callers can fill in missing details. time
    /// defaults to -1 when no timestamp is given.
    /// </summary>
    private static ChatMsg AddChatMessageData(Octets msg, Octets data, long friendRoleId
        , MsgOrientation orientation, byte emotion, long time = -1, int vip = 0)
    {
        String message = UEDataUtil.UnmarshalString(msg);

        UEIvtrItem info = GenerateIvtrInfoFromOctets(data);
        return UEGlobal.AddFriendChatMessage(message, orientation, friendRoleId, false, emotion, info, time, vip);
    }

    /// <summary>
    /// Notice that a friend has sent something. If the conversation with that friend is open, the
    /// new messages are fetched at once. Otherwise the friend is marked as having unread messages
    /// and, when the friend chat dialog exists, mail and friend data are requested again.
    /// </summary>
    private static int On_Protocol_NotifyNewMessage(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        NotifyNewMessage nn = (NotifyNewMessage)protocol;

        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan != null)
        {
            if (chatMan.IsChattingWithFriend(nn.opposite_roleid))
            {
                UEC2SDlv.GetNewMessage(nn.opposite_roleid);
            }
            else
            {
                chatMan.AddSavedFriendNewMsg(nn.opposite_roleid);
                DlgChatFriend dlg = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
                if (dlg != null)
                {
                    UEC2SDlv.GetMailAndFriendData();
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Incoming private message. The text is stored in the friend chat first, so the later steps
    /// can work on the stored entry.
    /// </summary>
    private static int On_Protocol_PrivateChat(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        PrivateChat privateChat = (PrivateChat)protocol;

        UEFriendMan friends = UEGlobal.GetFriendMan();
        if (friends != null)
        {
            ChatMsg chatMsg = AddChatMessageData(privateChat.msg, privateChat.data, privateChat.src_roleid, MsgOrientation.IN, privateChat.emotion, -1, privateChat.src_vip);
            // When the stored entry has no name, the sender id and the name carried in the packet
            // fill it in.
            if (chatMsg != null && String.IsNullOrEmpty(chatMsg.playerName))
            {
                chatMsg.playerID = privateChat.src_roleid;
                chatMsg.playerName = UEDataUtil.UnmarshalString(privateChat.src_name);
            }
            // a sender on neither list is a new temporary friend: the list is asked again
            if (friends.GetFriendByID(privateChat.src_roleid) == null && friends.GetTempFriendByID(privateChat.src_roleid) == null)
            {
                UEC2SDlv.GetTempFriends();
            }

            UEChatMan chatMan = UEGlobal.GetChatMan();
            if (chatMan != null)
            {
                // An open conversation is refreshed and the sender moved into recent chats.
                // Otherwise the text is kept as a cached new message for that sender.
                if (chatMan.IsChattingWithFriend(privateChat.src_roleid))
                {
                    friends.AddRecentlyChatFriend(privateChat.src_roleid);
                    chatMan.RebuildFriendChatContent(privateChat.src_roleid);
                }
                else
                {
                    chatMan.AddCachedNewMsg(privateChat.src_roleid, UEDataUtil.UnmarshalString(privateChat.msg));
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// On success, the black list is fetched again and a success notice is shown; a failing retcode
    /// is reported instead.
    /// </summary>
    private static int On_Protocol_WorldChatReport_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;
        WorldChatReport_Re ack = (WorldChatReport_Re)protocol;

        NET_ERROR ret = (NET_ERROR)ack.retcode;
        if (ret != NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(ret, false);
            return 0;
        }

        UEC2SDlv.GetBlackList();
        UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_REPORT_SUCCESS"), DlgTipMan.MessageType.ERROR, false);

        return 0;
    }

    /// <summary>
    /// Only a failing retcode has an effect; success returns without doing anything.
    /// </summary>
    private static int On_Protocol_PublicChat_Re(Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (null == session)
            return 1;

        PublicChat_Re ack = (PublicChat_Re)protocol;

        NET_ERROR ret = (NET_ERROR)ack.retcode;
        if (ret != NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(ret, false);
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// Binds each of the eight chat protocol types to its handler, all with the normal role status.
    /// A null handler registers nothing. The handlers return 1 when no session exists and 0
    /// otherwise, except that the chat paths through HandleChatMsg can return 2.
    /// </summary>
    public static void RegisterPrtclChat(ProtocolHandler handler)
    {
        if (null == handler)
            return;

        handler.RegisterHandler(ChatMessage.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_ChatMessage), DungeonManager.eRoleStatus_Normal));
        handler.RegisterHandler(WorldChat.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_WorldChat), DungeonManager.eRoleStatus_Normal));
        handler.RegisterHandler(GetMessage_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_GetMessage_Re), DungeonManager.eRoleStatus_Normal));
        handler.RegisterHandler(GetNewMessage_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_GetNewMessage_Re), DungeonManager.eRoleStatus_Normal));
        handler.RegisterHandler(NotifyNewMessage.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_NotifyNewMessage), DungeonManager.eRoleStatus_Normal));
        handler.RegisterHandler(PrivateChat.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_PrivateChat), DungeonManager.eRoleStatus_Normal));
        handler.RegisterHandler(WorldChatReport_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_WorldChatReport_Re), DungeonManager.eRoleStatus_Normal));
        handler.RegisterHandler(PublicChat_Re.PROTOCOL_TYPE, new HandlerStub(new PrtclHandler(On_Protocol_PublicChat_Re), DungeonManager.eRoleStatus_Normal));
    }
}
