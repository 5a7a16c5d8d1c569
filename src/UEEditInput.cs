/*
 * Keeps a chat input box's text in step with rich link items (item links, emotions, coordinates,
 * voice clips, player names and home or sacrifice notices) that the user inserts into it. Each
 * item shows a display name in the box and carries a serialized content string. UEEditInput stores
 * the inserted items by type and appends their names to the box. When the text is sent,
 * GetLinkText swaps each display name for URL markup that wraps that content. A receiver calls
 * UEEditItemBase.Unserialize on the markup to rebuild the right subclass, then calls DoLink when
 * the link is clicked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataPool;
using TianqiLib;

/// <summary>
/// Owns the items inserted into one UIInput. The items live only in mItemSet, and the box text
/// holds just their display names, so the two are matched by substring search.
/// </summary>
public class UEEditInput
{
    /// <summary>
    /// Items grouped by their EditType. A list exists only after the first AddItem of that type,
    /// and Clear empties the whole map.
    /// </summary>
    protected Dictionary<UEEditItemType, List<UEEditItemBase>> mItemSet;
    protected UIInput mInput;
    public UEEditInput(UIInput input)
    {
        mInput = input;
        mItemSet = new Dictionary<UEEditItemType, List<UEEditItemBase>>();
    }

    public void SetInput(UIInput input)
    {
        mInput = input;
    }

    /// <summary>
    /// Counts the items of a type that are still present in the box. Before counting it removes,
    /// for good, each item whose Name no longer occurs anywhere in mInput.value, so deleting a
    /// link's text also drops the link. Returns 0 for a type that was never added.
    /// </summary>
    public int GetItemCount(UEEditItemType type)
    {
        List<UEEditItemBase> items;
        if(!mItemSet.TryGetValue(type, out items))
        {
            return 0;
        }
        
        if(items != null)
        {
            if(items.Count > 0)
            {
                // Removals are gathered first and applied after the scan, because removing from
                // items while indexing through it would skip elements.
                List<UEEditItemBase> removeList = new List<UEEditItemBase>();
                for(int i = 0; i < items.Count; i++)
                {
                    if (!mInput.value.Contains(items[i].Name))
                    {
                        removeList.Add(items[i]);
                    }
                }
                
                if(removeList.Count > 0)
                {
                    for(int i = 0; i < removeList.Count; i++)
                    {
                        items.Remove(removeList[i]);
                    }
                }
            }
            
            return items.Count;
        }
        
        return 0;
    }
    public int GetAllLinkItemCount()
    {
        return GetItemCount(UEEditItemType.IvtrItem) + GetItemCount(UEEditItemType.InputCoord) + GetItemCount(UEEditItemType.HomeInputCoord);
    }
    /// <summary>
    /// Adds the item under its type, skipping a second copy of the same reference. Its Name is
    /// still appended to the box on every call, so adding the same item twice puts its name into
    /// the text twice but keeps one entry.
    /// </summary>
    public void AddItem(UEEditItemBase item)
    {
        List<UEEditItemBase> items;
        if (!mItemSet.TryGetValue(item.EditType, out items))
        {
            items = new List<UEEditItemBase>();

            mItemSet.Add(item.EditType, items);
        }

        if (!items.Contains(item))
        {
            items.Add(item);
        }

        AppendItemText(item.Name);
    }

    private void AppendItemText(string strText)
    {
        if (mInput != null)
        {
            mInput.value += strText;
        }
    }

    /// <summary>
    /// Builds the text to send. It first takes the filtered text from GetText, then replaces every
    /// occurrence of each stored item's display Name with that item's GetText markup. The ref
    /// argument receives the plain filtered text only when the caller passes a non-null string.
    /// Example: box text "see [Sword]" with an item named "[Sword]", colour "[ff0000]" and url
    /// "&lt;N&gt;&lt;ff0000&gt;&lt;Sword&gt;&lt;2|7&gt;" gives "see
    /// [url=&lt;N&gt;&lt;ff0000&gt;&lt;Sword&gt;&lt;2|7&gt;][u][ff0000][Sword][-][/u][/url]".
    /// </summary>
    public string GetLinkText(ref string text)
    {
        string strText = GetText();

        if (text != null)
        {
            text = string.Empty + strText;
        }

        if (mItemSet != null)
        {
            // The keys are copied into a list before iterating, so the loop does not enumerate the
            // dictionary's key collection directly.
            List<UEEditItemType> types = new List<UEEditItemType>(mItemSet.Keys);
            for (int i = 0 ; i < types.Count ; ++i)
            {
                List<UEEditItemBase> items;
                if (mItemSet.TryGetValue(types[i], out items))
                {
                    if (items != null && items.Count > 0)
                    {
                        for (int j = 0; j < items.Count; ++j)
                        {
                            if (items[j] != null)
                            {
                                strText = strText.Replace(items[j].Name, items[j].GetText());
                            }
                        }
                    }
                }
            }
        }
        return strText;
    }

    /// <summary>
    /// Returns the box text after UEUITools.StripSymbols and then UEGlobal.FilterBadWords, or an
    /// empty string when no input is attached.
    /// </summary>
    public string GetText()
    {
        if (mInput == null)
        {
            return string.Empty;
        }
        string strRlt = UEUITools.StripSymbols(mInput.value);
        strRlt = UEGlobal.FilterBadWords(strRlt);
        return strRlt;
    }

    public void SetText(string strText)
    {
        if (mInput != null)
        {
            mInput.value = strText;
        }
    }

    public void SetFocus(bool isFocus)
    {
        if (mInput != null)
        {
            mInput.isSelected = isFocus;
        }
    }

    /// <summary>
    /// Treats a missing input, a null or empty value, and text made only of whitespace as empty.
    /// </summary>
    public bool IsEmpty()
    {
        if (mInput == null)
        {
            return true;
        }

        if (string.IsNullOrEmpty(mInput.value))
        {
            return true;
        }

        if (string.IsNullOrEmpty(mInput.value.Trim()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Empties both the box and the item map, so later counts and link replacements start fresh.
    /// </summary>
    public void Clear()
    {
        if (mInput != null)
        {
            mInput.value = string.Empty;
        }
        if (mItemSet != null)
        {
            mItemSet.Clear();
        }
    }
}
    
/// <summary>
/// Base for every insertable link. A subclass supplies a constructor passing its EditType and
/// DoLink, and it may extend Serialize and UnserializeContent with one extra "&lt;a|b|...&gt;"
/// segment after the three base segments.
/// </summary>
public abstract class UEEditItemBase
{
    /// <summary>
    /// NGUI-style link markup: {0} is the serialized content and {1} the underlined display text.
    /// </summary>
    public const string URL_FORMAT = "[url={0}][u]{1}[/u][/url]";

    public UEEditItemType EditType;

    protected string name;
    protected string url;
    protected string color;

    public UEEditItemBase(UEEditItemType type)
    {
        EditType = type;
    }
    public abstract void DoLink();

    /// <summary>
    /// Extracts the content between the last "[url=" and the next "]", and only when a "[/url]"
    /// follows that bracket. Example: "[url=&lt;3&gt;&lt;&gt;&lt;x&gt;][u]x[/u][/url]" yields
    /// "&lt;3&gt;&lt;&gt;&lt;x&gt;". Returns null for null, empty or incomplete markup.
    /// </summary>
    public static string GetUrl(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        if (text.Contains("[url="))
        {
            int urlStartIndex = text.LastIndexOf("[url=");
            if (urlStartIndex != -1)
            {
                // Adding 5 skips the length of "[url=" so the substring starts at the content
                // itself.
                urlStartIndex += 5;

                int urlEndIndex = text.IndexOf("]", urlStartIndex);

                if (urlEndIndex != -1)
                {
                    int endEndex = text.IndexOf("[/url]", urlEndIndex);
                    if (endEndex != -1)
                    {
                        return text.Substring(urlStartIndex, urlEndIndex - urlStartIndex);
                    }
                }

            }
        }

        return null;
    }

    /// <summary>
    /// Maps each type to its concrete class. A type not listed in the switch, including Invalide,
    /// yields null.
    /// </summary>
    public static UEEditItemBase CreateItem(UEEditItemType type)
    {
        UEEditItemBase item = null;
        switch (type)
        {
            case UEEditItemType.IvtrItem:
                item = new UELinkIvtrItem();
                break;
            case UEEditItemType.Emotion:
                item = new UEEmotionItem();
                break;
            case UEEditItemType.InputCoord:
                item = new UELinkInputCoord();
                break;
            case UEEditItemType.TeamCoord:
                item = new UELinkTeamCoord();
                break;
            case UEEditItemType.AnnounceCoord:
                item = new UELinkAnnounceCoord();
                break;
            case UEEditItemType.Voice:
                item = new UELinkVoice();
                break;
            case UEEditItemType.PlayerName:
                item = new UELinkPlayerName();
                break;
            case UEEditItemType.Sacrifice:
                item = new UESacrificeHelp();
                break;
            case UEEditItemType.HomeNewWorld:
                item = new UEHomeNewWorldOpenMsg();
                break;
            case UEEditItemType.HomeHouseBuy:
                item = new UEHomeHouseBuyMsg();
                break;
            case UEEditItemType.IndoorUpdate:
                item = new UEIndoorUpdateMsg();
                break;
            case UEEditItemType.HomeInputCoord:
                item = new UELinkHomeInputCoord();
                break;
        }

        return item;
    }

    /// <summary>
    /// Rebuilds an item from received text. With isContent the text is already the bare content;
    /// otherwise it is taken out of the url markup. Parse failures log and return null, and so does
    /// a type that CreateItem does not handle.
    /// </summary>
    public static UEEditItemBase Unserialize(string text, bool isContent = false)
    {
        string content = null;
        if (isContent)
        {
            content = text;
        }
        else
        {
            content = GetUrl(text);
        }

        if (content == null)
        {
            BelraVex.UELogMan.LogError("parse link error, text = " + text, BelraVex.LoggerFile.LF_DEFAULT);
            return null;
        }

        UEEditItemType type = UnserializeItemType(content);
        if (type == UEEditItemType.Invalide)
        {
            return null;
        }

        UEEditItemBase rlt = CreateItem(type);
        if (rlt != null)
        {
            rlt.UnserializeContent(content);
        }

        return rlt;
    }

    /// <summary>
    /// Reads the first "&lt;...&gt;" segment as the integer EditType. It returns Invalide only when
    /// the content splits into no segments at all.
    /// </summary>
    public static UEEditItemType UnserializeItemType(string content)
    {
        List<string> list = SplitContent(content);

        if (list != null && list.Count >= 1)
        {
            int ideditType = -1;
            if(!int.TryParse(list[0], out ideditType))
            {
                BelraVex.UELogMan.LogError("parse link error, content = " + content, BelraVex.LoggerFile.LF_DEFAULT);
            }

            return (UEEditItemType)ideditType;
        }

        return UEEditItemType.Invalide;
    }

    public virtual string Name
    {
        get { return name; }
        set
        {
            name = value;
        }
    }
    
    public virtual string Url
    {
        get { return url; }
        set
        {
            url = value;
        }
    }
    /// <summary>
    /// Serializes the current fields into url. It must run after name, colour and the subclass
    /// fields are set, because GetText embeds url as it stands.
    /// </summary>
    public void CreateContent()
    {
        url = Serialize();
    }

    /// <summary>
    /// With no colour the name is emitted as is. Otherwise the colour tag precedes the name and
    /// "[-]" closes it, so the colour does not leak into later text.
    /// </summary>
    public virtual string GetText()
    {
        if (string.IsNullOrEmpty(color))
        {
            return string.Format(URL_FORMAT, url, name);
        }

        return string.Format(URL_FORMAT, url, color + name + "[-]");
    }

    public virtual string Color
    {
        get { return color; }
        set
        {
            color = value;
        }
    }

    /// <summary>
    /// Writes "&lt;type&gt;&lt;colour&gt;&lt;name&gt;", with one outer '[' and ']' trimmed from
    /// colour and name. Example: EditType value N, colour "[ff0000]" and name "[Sword]" give
    /// "&lt;N&gt;&lt;ff0000&gt;&lt;Sword&gt;". The trim keeps those brackets from ending the url
    /// value early when GetUrl searches for the first "]".
    /// </summary>
    public virtual string Serialize()
    {
        string tmpColor = string.Empty;
        if (!string.IsNullOrEmpty(color))
        {
            tmpColor = color.TrimStart(new char[]{ '['});
            tmpColor = tmpColor.TrimEnd(new char[] { ']' });
        }
        string tmpName = string.Empty;
        if (!string.IsNullOrEmpty(name))
        {
            tmpName= name.TrimStart(new char[] { '[' });
            tmpName = tmpName.TrimEnd(new char[] { ']' });
        }
        return string.Format("<{0}><{1}><{2}>", (int)EditType, tmpColor, tmpName);
    }

    /// <summary>
    /// Splits on '&lt;', drops empty pieces and trims trailing '&gt;'.
    /// "&lt;5&gt;&lt;&gt;&lt;Sword&gt;&lt;2|7&gt;" becomes ["5", "", "Sword", "2|7"]. An empty
    /// field survives as "" because its piece is "&gt;" before trimming, so field positions stay
    /// fixed.
    /// </summary>
    public static List<string> SplitContent(string content)
    {
        string[] ss = content.Split(new char[] {'<'});

        List<string> list = new List<string>();
        if (ss != null && ss.Length > 0)
        {
            for (int i = 0; i < ss.Length; i++)
            {
                if (!string.IsNullOrEmpty(ss[i]))
                {
                    string temp = ss[i].TrimEnd(new char[] { '>' });

                    list.Add(temp);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Reverses Serialize for the base fields by putting brackets back around non-empty colour and
    /// name. It changes nothing when fewer than three segments are present.
    /// </summary>
    public virtual void UnserializeContent(string content)
    {
        List<string> list = SplitContent(content);
        if (list.Count >= 3)
        {
            color = string.IsNullOrEmpty(list[1]) ? string.Empty : "[" + list[1] + "]";
            name = string.IsNullOrEmpty(list[2]) ? string.Empty : "[" + list[2] + "]";
        }
    }
}

/// <summary>
/// Link to an inventory item. The fourth segment holds the container type and slot. The UEIvtrItem
/// used for the hover view is held only in memory and is never serialized.
/// </summary>
public class UELinkIvtrItem : UEEditItemBase
{
    public int slot;
    public IVTR_TYPE type;
    private UEIvtrItem mIvtrItem;

    public UELinkIvtrItem()
        : base(UEEditItemType.IvtrItem)
    {
    }

    /// <summary>
    /// Looks up the item in the given pack slot and keeps a clone of it. If the slot is empty, any
    /// earlier mIvtrItem stays as it was.
    /// </summary>
    public void SetItemInfo(IVTR_TYPE ivrtType, int slot)
    {
        this.type = ivrtType;
        this.slot = slot;
        UEIvtrItem item = UEGlobal.GetPackItem(this.type, this.slot);
        if (item != null)
        {
            this.mIvtrItem = item.Clone();
        }
    }

    public void SetItemInfo(UEIvtrItem ivtrItem)
    {
        this.mIvtrItem = ivtrItem;
    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}>", (int)type, slot);
    }

    /// <summary>
    /// Restores type and slot only. The type is first reset to IVTR_INVALID so a bad number does
    /// not keep an old value. Because mIvtrItem is not restored here, DoLink does nothing on a
    /// freshly unserialized item.
    /// </summary>
    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] ss = list[3].Split(new char[] {'|'});
            if (ss != null && ss.Length == 2)
            {
                this.type = IVTR_TYPE.IVTR_INVALID;

                int iqType = -1;
                if (int.TryParse(ss[0], out iqType))
                {
                    this.type = (IVTR_TYPE)iqType;
                }

                // int.TryParse writes 0 into slot when the text is not a number.
                int.TryParse(ss[1], out this.slot);
            }
        }
    }

    public override void DoLink()
    {
        if (mIvtrItem != null)
        {
            UIUtility.ShowIvtrItemHover(mIvtrItem, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// Display name and colour come from UEChatMan.TransformItemColorName. CreateContent runs last
    /// so the serialized url includes them.
    /// </summary>
    public static UELinkIvtrItem CreateLinkItem(UEIvtrItem ivtrItem)
    {
        UELinkIvtrItem item = UEEditItemBase.CreateItem(UEEditItemType.IvtrItem) as UELinkIvtrItem;
        if (item != null)
        {
            string name, strColorName;
            UEChatMan.TransformItemColorName(ivtrItem, out name, out strColorName);

            item.Name = name;
            item.Color = strColorName;

            item.SetItemInfo(ivtrItem);

            item.CreateContent();
        }

        return item;
    }

    /// <summary>
    /// Clones the pack item before linking, so later changes to the pack slot do not alter the
    /// linked copy. Returns null for an empty slot.
    /// </summary>
    public static UELinkIvtrItem CreateLinkItem(IVTR_TYPE ivrtType, int slot)
    {
        UEIvtrItem item = UEGlobal.GetPackItem(ivrtType, slot);
        if (item != null)
        {
            return UELinkIvtrItem.CreateLinkItem(item.Clone());
        }

        return null;
    }
}

/// <summary>
/// Player-name link. Its fourth segment repeats the raw name along with the player id and chat
/// channel. DoLink does nothing.
/// </summary>
public class UELinkPlayerName : UEEditItemBase
{
    public long playerID;
    public UENetDef.ChatChannel channel;

    public UELinkPlayerName()
        : base(UEEditItemType.PlayerName)
    {
    }

    /// <summary>
    /// Stores the name without the brackets that base UnserializeContent would add.
    /// </summary>
    public void SetPlayerInfo(long playerID, UENetDef.ChatChannel channel, string playerName)
    {
        this.playerID = playerID;
        this.channel = channel;
        this.name = playerName;
    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}|{2}>", this.playerID, (int)this.channel, name);
    }

    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] ss = list[3].Split(new char[] { '|' });
            if (ss != null && ss.Length == 3)
            {
                // playerID falls back to -1 when the id does not parse, and the channel keeps its
                // previous value when its number does not parse.
                this.playerID = -1;
                long id =0;
                if (long.TryParse(ss[0], out id))
                {
                    this.playerID = id;
                }

                int iqType = -1;
                if (int.TryParse(ss[1], out iqType))
                {
                    this.channel = (UENetDef.ChatChannel)iqType;
                }

                // Overwrites the bracketed name set by the base call with the raw name from the
                // fourth segment.
                name = ss[2];
            }
        }
    }

    public override void DoLink()
    {
        //nothing
    }
}

#region EmotionItem

/// <summary>
/// Emotion insert. In the box it shows a bracketed, localized label, and on sending it becomes the
/// "*#img=...#*" marker that ReplaceEmotionMark turns back into a label.
/// </summary>
public class UEEmotionItem : UEEditItemBase
{
    private const string CHAT_INPUT_EMOTION_FORMAT = "[{0}]";
    private const string CHAT_EMOTION_START = "*#img=";
    private const string CHAT_EMOTION_END = "#*";
    private string mIndexStr;

    public string emotion;

    public UEEmotionItem()
        : base(UEEditItemType.Emotion)
    {
    }
    /// <summary>
    /// Keeps two forms: name receives the localized "[label]" shown in the box, and emotion keeps
    /// the raw key. A null or empty value clears emotion but leaves name unchanged.
    /// </summary>
    public override string Name
    {
        get { return name; }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                name = ChangeShowFomat(value);
            }
            emotion = value;
        }
    }

    /// <summary>
    /// Replaces the URL markup with the raw marker, so GetLinkText turns the shown label into
    /// "*#img=&lt;key&gt;#*".
    /// </summary>
    public override string GetText()
    {
        return CHAT_EMOTION_START +  emotion + CHAT_EMOTION_END;
    }

    public override void DoLink()
    {
        throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Localizes an emotion key from the part before the first '_', upper-cased. Example:
    /// "smile_01" looks up "CHAT_EMOTION_SMILE" and wraps the result as "[...]".
    /// </summary>
    public static string ChangeShowFomat(string str)
    {
        if(string.IsNullOrEmpty(str))
        {
            return str;
        }
        string[] ss = str.Split(new char[] { '_' });
        if (ss != null && ss.Length > 0)
        {
            return string.Format(CHAT_INPUT_EMOTION_FORMAT, UEGlobal.GetString("CHAT_EMOTION_" + ss[0].ToUpper()));
        }

        return string.Format(CHAT_INPUT_EMOTION_FORMAT, str);

    }


    /// <summary>
    /// Replaces each "*#img=key#*" marker in received text with its localized "[label]". The scan
    /// moves forward from startFind and stops when no start marker remains or no end marker follows
    /// it. Example: in "hi *#img=smile_01#*" the marker starts at index 3 and spans 16 characters;
    /// "smile_01" is converted and the scan resumes just past the inserted label.
    /// </summary>
    public static string ReplaceEmotionMark(string str)
    {
        string content = str;

        string start = CHAT_EMOTION_START;
        string end = CHAT_EMOTION_END;

        int startFind = 0;
        int indexOfStar = -1;
        int indexOfend = -1;
        do
        {
            indexOfStar = content.IndexOf(start, startFind);
            if (indexOfStar >= 0)
            {
                indexOfend = content.IndexOf(end, indexOfStar);
            }

            if (indexOfStar >= 0 && indexOfend > indexOfStar)
            {
                string temp = content.Substring(indexOfStar,indexOfend - indexOfStar + end.Length);
                string temp1 = null;
				if(!string.IsNullOrEmpty(temp))
				{
                    // Removes the 6-character start marker and the 2-character end marker to leave
                    // only the key.
                    temp1 = temp.Substring(CHAT_EMOTION_START.Length, temp.Length - CHAT_EMOTION_START.Length - CHAT_EMOTION_END.Length);
					
					temp1 = UEEmotionItem.ChangeShowFomat(temp1);
				}
                if (!string.IsNullOrEmpty(temp1))
                {
                    // string.Replace swaps every copy of this exact marker at once, so later
                    // repeats of it are already done when the scan reaches them.
                    content = content.Replace(temp, temp1);
                    startFind = indexOfStar + temp1.Length;
                }
                else
                {
                    startFind = indexOfStar + temp.Length;
                }
            }
            else
            {
                indexOfStar = -1;
            }

        } while (indexOfStar >= 0);

        return content;
    }
}

#endregion

#region LinkCoord
/// <summary>
/// Base for coordinate links. It serializes the instance id, the server line and the position, and
/// clicking one navigates the host player there.
/// </summary>
public class UELinkCoordBase : UEEditItemBase
{
    public int instanceId;
    public Vector3 pos;
    public int line;

    public UELinkCoordBase(UEEditItemType type)
        : base(type)
    {
        this.pos = new Vector3();
    }

    /// <summary>
    /// The value passed in is the map name. The stored name adds x and z truncated to int, plus the
    /// line when it is positive, so line and pos must be set before Name is assigned.
    /// </summary>
    public override string Name
    {
        get { return name; }
        set
        {
            if (line > 0)
            {
                name = string.Format(UEGlobal.GetString("CHAT_COORD_FORMAT_WITH_LINE"), value, (int)pos.x, (int)pos.z, line);
            }
            else
            {    
                name = string.Format(UEGlobal.GetString("CHAT_COORD_FORMAT"), value, (int)pos.x, (int)pos.z);
            }
        }
    }

    /// <summary>
    /// A line of -1 means "use the current server line". If the server list manager is missing,
    /// line keeps its previous value.
    /// </summary>
    public void SetLinkInfo(int instanceId, Vector3 pos, int line = -1)
    {
        this.instanceId = instanceId;
        this.pos = pos;
        if (line == -1)
        {
            if (UEGlobal.GetServerListMan() != null)
            {
                this.line = UEGlobal.GetServerListMan().CurLineID;
            }
        }
        else
        {
            this.line = line;
        }
    }

    public override string Serialize()
    {
        // The "R" round-trip format lets float.TryParse restore exactly the same position.
        return base.Serialize() + string.Format("<{0}|{1}|{2}|{3}|{4}>", instanceId, line, pos.x.ToString("R"), pos.y.ToString("R"), pos.z.ToString("R"));
    }

    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] ss = list[3].Split(new char[] {'|'});
            if (ss != null && ss.Length == 5)
            {
                int.TryParse(ss[0], out instanceId);
                int.TryParse(ss[1], out line);
                float x;
                if (float.TryParse(ss[2], out x))
                {
                    pos.x = x;
                }
                float y;
                if (float.TryParse(ss[3], out y))
                {
                    pos.y = y;
                }
                float z;
                if (float.TryParse(ss[4], out z))
                {
                    pos.z = z;
                }
            }
        }
    }

    /// <summary>
    /// Navigation goes through NavToPos. When a line is known, it first attaches an instruction to
    /// switch to that line.
    /// </summary>
    public override void DoLink()
    {
        if (UEGlobal.GetHostPlayer() != null)
        {
            UEHostInstr hostPropInstr = null;
            if (line > 0)
            {
                hostPropInstr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_CHANGE_LINE, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
                hostPropInstr.lineID = line;
            }
            UEGlobal.GetHostPlayer().NavToPos(pos, instanceId, hostPropInstr);
        }
    }

    /// <summary>
    /// Calls SetLinkInfo before Name so the name can include the coordinates and line. When no
    /// instance info is found, the name stays unset. CreateContent runs last.
    /// </summary>
    public static UELinkCoordBase CreateLinkItem(UEEditItemType type, Vector3 moveDest, int instantId, int line = -1)
    {
        UELinkCoordBase item = UEEditItemBase.CreateItem(type) as UELinkCoordBase;
        if (item != null)
        {
            item.SetLinkInfo(instantId, moveDest, line);
            UEInstance mapMan = UEGlobal.GetInsanceConf();
            if (mapMan != null)
            {
                InstanceInfo instanceInfo = mapMan.GetInstanceInfo(instantId);
                if (instanceInfo != null)
                {
                    item.Name = instanceInfo.Name;
                }
            }
            item.CreateContent();
        }

        return item;
    }
}

public class UELinkInputCoord : UELinkCoordBase
{
    public UELinkInputCoord()
        : base(UEEditItemType.InputCoord)
    {
    }
}

public class UELinkTeamCoord : UELinkCoordBase
{
    public UELinkTeamCoord()
        : base(UEEditItemType.TeamCoord)
    {
    }
}

public class UELinkAnnounceCoord : UELinkCoordBase
{
    public UELinkAnnounceCoord()
        : base(UEEditItemType.AnnounceCoord)
    {
    }
}

public class UELinkHomeInputCoord : UELinkCoordBase
{
    public UELinkHomeInputCoord()
        : base(UEEditItemType.HomeInputCoord)
    {
    }
    /// <summary>
    /// Prefixes the coordinate text with an invite phrase formatted with the host player's name. As
    /// in the base setter, the line decides which coordinate format is used.
    /// </summary>
    public override string Name
    {
        get { return base.Name; }
        set
        {
            if (line > 0)
            {
                name = string.Format(UEGlobal.GetString("CHAT_HOME_POS_INVITE"), UEGlobal.GetHostPlayerName()) + string.Format(UEGlobal.GetString("CHAT_COORD_FORMAT_WITH_LINE"), value, (int)pos.x, (int)pos.z, line);
            }
            else
            {
                name = string.Format(UEGlobal.GetString("CHAT_HOME_POS_INVITE"), UEGlobal.GetHostPlayerName()) + string.Format(UEGlobal.GetString("CHAT_COORD_FORMAT"), value, (int)pos.x, (int)pos.z);
            }

        }
    }
}

#endregion

#region LinkVoice
/// <summary>
/// Voice-message link storing a file path and a duration. The path is written straight into the
/// segment, so it cannot contain '|' or '&lt;' without splitting into extra fields. DoLink does
/// nothing.
/// </summary>
public class UELinkVoice : UEEditItemBase
{
    public string filePath;
    public uint duration;

    public UELinkVoice()
        : base(UEEditItemType.Voice)
    {
    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}>", filePath, duration);
    }

    public override void DoLink()
    {
        
    }

    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] ss = list[3].Split(new char[] { '|' });
            if (ss != null && ss.Length == 2)
            {
                filePath = ss[0];
                uint dur = 0;
                if (uint.TryParse(ss[1], out dur))
                {
                    duration = dur;
                }
            }
        }
    }
}
#endregion

/// <summary>
/// Sacrifice-help request link. Clicking it sends a help request for another player's altar.
/// </summary>
public class UESacrificeHelp : UEEditItemBase
{
    public long RoleId;
    public int AltarId;
    public int SacrificeId;
    public int AltarToken;
    public UESacrificeHelp()
    : base(UEEditItemType.Sacrifice)
    {

    }
    /// <summary>
    /// The field order here (RoleId, SacrificeId, AltarToken, AltarId) is the order
    /// UnserializeContent reads back. It differs from the declaration order, so the two methods
    /// must change together.
    /// </summary>
    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}|{2}|{3}>", RoleId, SacrificeId, AltarToken, AltarId);
    }
    public override void DoLink()
    {
        // Clicking your own request does nothing. For other players, a limit check can block the
        // request and show its error tip instead.
        if (RoleId != UEGlobal.GetHostPlayerID())
        {
            if (UEGlobal.IsLimited(58))
            {
                UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip(58), DlgTipMan.MessageType.ERROR);
                return;
            }

            UEC2SDlv.HelpSacrifice(RoleId, AltarToken);
        }
    }

    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] ss = list[3].Split(new char[] { '|' });
            if (ss != null && ss.Length == 4)
            {
                long.TryParse(ss[0], out RoleId);
                int.TryParse(ss[1], out SacrificeId);
                int.TryParse(ss[2], out AltarToken);
                int.TryParse(ss[3], out AltarId);
            }
        }
    }
}

#region UEHomeLinkNewWorldOpenMsg

/// <summary>
/// Home notice that a new world is open for auction. Clicking it opens the auction filter dialog.
/// </summary>
public class UEHomeNewWorldOpenMsg : UEEditItemBase
{
    public int worldMapId;
    
    public UEHomeNewWorldOpenMsg()
        : base(UEEditItemType.HomeNewWorld)
    {
    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}>", worldMapId);
    }

    /// <summary>
    /// Refuses on a central server with a notice. Otherwise the dialog opens only if
    /// CanHostBidHouse(true) allows it.
    /// </summary>
    public override void DoLink()
    {
        UEHomeLandMan homelandMan = UEGlobal.GetHomelandMan();
        if (homelandMan != null)
        {
            if (UEGlobal.IsServerCentral())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CENTRAL_NO"), DlgTipMan.MessageType.ERROR);
                return;
            }

            if (homelandMan.CanHostBidHouse(true))
            {
                UIManager.Instance.OpenDialog<DlgHomeAuctionFilter>(false);
            }
        }
    }

    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] ss = list[3].Split(new char[] { '|' });
            if (ss != null && ss.Length == 1)
            {
                int.TryParse(ss[0], out worldMapId);
            }
        }
    }

    /// <summary>
    /// The name is set straight into the field, so the URL label is the localized string without
    /// brackets.
    /// </summary>
    public static UEHomeNewWorldOpenMsg CreateLinkItem(UEEditItemType type, int worldId)
    {
        UEHomeNewWorldOpenMsg item = UEEditItemBase.CreateItem(type) as UEHomeNewWorldOpenMsg;
        if (item != null)
        {
            item.worldMapId = worldId;
            item.name = UEGlobal.GetString("HOME_LINKMSG_AUCTION");
            item.CreateContent();
        }
        return item;
    }
}

#endregion

/// <summary>
/// Home indoor-update notice carrying world, landmark and house ids. Clicking it navigates to the
/// landmark.
/// </summary>
public class UEIndoorUpdateMsg : UEEditItemBase
{
    public int worldId;
    public int landMarkTid;
    public int houseTid;

    public UEIndoorUpdateMsg()
        : base(UEEditItemType.IndoorUpdate)
    {
    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}|{2}>", worldId, landMarkTid, houseTid);
    }

    public override void DoLink()
    {
        UEHomeLandMan homelandMan = UEGlobal.GetHomelandMan();
        if (homelandMan != null)
        {
            homelandMan.NavToHome((uint)landMarkTid, worldId);
        }
    }

    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] ss = list[3].Split(new char[] { '|' });
            if (ss != null && ss.Length == 3)
            {
                int.TryParse(ss[0], out worldId);
                int.TryParse(ss[1], out landMarkTid);
                int.TryParse(ss[2], out houseTid);
            }
        }
    }

    public static UEIndoorUpdateMsg CreateLinkItem(UEEditItemType type, int worldId, int landmarktid, int houseTid)
    {
        UEIndoorUpdateMsg item = UEEditItemBase.CreateItem(type) as UEIndoorUpdateMsg;
        if(item != null)
        {
            item.worldId = worldId;
            item.landMarkTid = landmarktid;
            item.houseTid = houseTid;
            // The name is set only when a data manager exists. It is the "go to" text when the
            // house id resolves to an INDOOR_CONFIG and empty otherwise.
            DataMan dataMan = UEGlobal.GetDataMan();
            if (dataMan != null)
            {
                DATA_TYPE type1;
                INDOOR_CONFIG config = dataMan.GetData((uint)item.houseTid, ID_SPACE.ID_SPACE_CONFIG, out type1) as INDOOR_CONFIG;
                if (config != null)
                {
                    item.name = UEGlobal.GetString("HOME_LINKMSG_GOTO");
                }
                else
                {
                    item.name = string.Empty;
                }
            }
            item.CreateContent();
        }

        return item;
    }
}

#region HouseBuyMsg

/// <summary>
/// House-for-sale notice. Clicking it navigates using houseTid and worldId.
/// </summary>
public class UEHomeHouseBuyMsg : UEEditItemBase
{
    public int worldId;
    public int houseId;
    public int houseTid;

    public UEHomeHouseBuyMsg()
       : base(UEEditItemType.HomeHouseBuy)
    {
    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}|{2}>", worldId, houseId, houseTid);
    }

    public override void DoLink()
    {
        UEHomeLandMan homelandMan = UEGlobal.GetHomelandMan();
        if (homelandMan != null)
        {
            homelandMan.NavToHome((uint)houseTid, worldId);
        }
    }

    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] ss = list[3].Split(new char[] { '|' });
            if (ss != null && ss.Length == 3)
            {
                int.TryParse(ss[0], out worldId);
                int.TryParse(ss[1], out houseId);
                int.TryParse(ss[2], out houseTid);
            }
        }
    }

    public static UEHomeHouseBuyMsg CreateLinkItem(UEEditItemType type, int worldId, int houseTid)
    {
        UEHomeHouseBuyMsg item = UEEditItemBase.CreateItem(type) as UEHomeHouseBuyMsg;
        if (item != null)
        {
            item.worldId = worldId;
            item.houseTid = houseTid;
            DATA_TYPE dataType;
            // houseId and the name come from the HOME_CONFIG for houseTid. Without one, houseId
            // stays 0 and the name stays unset, but the content is still created.
            HOME_CONFIG config = UEGlobal.GetDataMan().GetData((uint)houseTid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as HOME_CONFIG;
            if (config != null)
            {
                item.houseId = config.house_id;
                item.name = UEGlobal.GetString("HOME_LINKMSG_GOTO");
            }
            item.CreateContent();
        }
        return item;
    }
}
    
#endregion
