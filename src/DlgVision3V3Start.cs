/*
 * Shows the pre-match screen of the 3v3 arena: friendly players and enemies sorted by fight value,
 * then a countdown and a start banner, all driven by the dungeon's remaining time. UpdataInfo must
 * be called with the start command before Tick leaves the waiting state, because it fills the
 * slots and sets the flag Tick checks. Tick compares the time left with the config's last_seconds.
 * It moves from waiting to countdown to start, and closes once the end is reached.
 */
using UnityEngine;
using UEngine;

//A dialog which show all the info about the 3V3 Dungeon
public class DlgVision3V3Start : DlgPanel
{
    //The object that show before the start of dungeon
    public GameObject Wating;
    //The object that show the start of dungeon
    public GameObject Starting;
    //The object that show the time left in the dungeon
    public UILabel TimeLabel;

    //Each friend name
    public UILabel[] MemberNames;
    //Each friend icon
    public UISprite[] MemberIcons;

    //Each enemies name
    public UILabel[] EnemyNames;
    //Each enemies icon
    public UISprite[] EnemyIcons;

    //The dungeon configuration
    private DYNAMIC_INSTANCE_CONFIG mConfig;
    /// <summary>
    /// Stays false until UpdataInfo has filled the slots, so Tick keeps the waiting view and never
    /// shows a countdown for empty slots.
    /// </summary>
    private bool isSetPlayerInfo = false;
    /// <summary>
    /// How many seconds before the start phase the countdown label appears, as received in
    /// UpdataInfo.
    /// </summary>
    private int mCountDownTime = 0;
    /// <summary>
    /// Length in seconds of the start phase. The countdown label subtracts it, so the label counts
    /// down to 1 and the start banner then takes over.
    /// </summary>
    private int mPlayTime = 2;

    public override void OnInit()
    {
        base.OnInit();

        if (Wating != null)
        {
            Wating.SetActive(true);
        }
        if (Starting != null)
        {
            Starting.SetActive(false);
        }
        if (TimeLabel != null)
        {
            TimeLabel.gameObject.SetActive(false);
        }
        // Tick retries this lookup while it is null, so a failed lookup here only delays the
        // countdown.
        mConfig = UEDataUtil.GetDungeonConfig(UEBloodArenaMan.BLOOD_INSTANCE_ID);
        isSetPlayerInfo = false;
    }
    //Update the member information
    public void UpdataInfo(UEGSS2CBloodArenaStart startcmd, int cutDown)
    {
        mCountDownTime = cutDown;
        // Slots are filled before the flag is set, so the first Tick that passes the flag check
        // always sees populated slots.
        SetInfo(startcmd);
        isSetPlayerInfo = true;
    }
    //Set dungeon information
    private void SetInfo(UEGSS2CBloodArenaStart Info)
    {
        UEServerMan man = UEGlobal.GetServerListMan();
        // Any missing widget array or data ends the method with the slots left as they were before
        // the call.
        if (man == null || MemberIcons == null || MemberNames == null || Info == null || EnemyIcons == null || EnemyNames == null)
        {
            return;
        }
        if (Info.playerinfo == null || Info.npcinfo == null)
        {
            return;
        }
        //Get players information
        for (int i = 0; i < MemberNames.Length; i++)
        {
            // Slots past the number of players in the command are hidden rather than left with
            // stale names or icons.
            if (i < Info.playerinfo.Length)
            {
                UEServerInfo serverinfo = UEGlobal.GetServerInfoByPlayerID(Info.playerinfo[i].roleid);
                if (MemberNames[i] != null)
                {
                    if (serverinfo != null)
                    {
                        MemberNames[i].gameObject.SetActive(true);
                        // When the player's server is known, the name is formatted together with
                        // the server name; otherwise the bare name is shown.
                        MemberNames[i].text = string.Format(UEGlobal.GetString("BLOOD_MEMBER_NAME"), serverinfo.ServerName, Info.playerinfo[i].name);
                    }
                    else
                    {
                        MemberNames[i].gameObject.SetActive(true);
                        MemberNames[i].text = Info.playerinfo[i].name;
                    }
                }
                // The icon array may be shorter than the name array, so every icon access is
                // bounds-checked separately.
                if (i < MemberIcons.Length)
                {
                    if (MemberIcons[i] != null)
                    {
                        MemberIcons[i].gameObject.SetActive(true);
                        UEUITools.SetSpriteName(MemberIcons[i], UEPlayerUtil.GetHeadIcon(Info.playerinfo[i].prof, Info.playerinfo[i].gender), UEUITools.SpriteSetType.None);
                    }
                }
            }
            else
            {
                if (MemberNames[i] != null)
                {
                    MemberNames[i].gameObject.SetActive(false);
                }
                if (i < MemberIcons.Length)
                {
                    if (MemberIcons[i] != null)
                    {
                        MemberIcons[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        //Sort the NPC infomation by attack
        UEGSS2CBloodArenaStart.Npc_Blood_Info[] SortList = Info.npcinfo;
        {
            // Bubble sort into descending fight_value order. SortList is the same array as
            // Info.npcinfo, so the command's own array is reordered in place. Example: values 5,
            // 9, 7 become 9, 7, 5.
            UEGSS2CBloodArenaStart.Npc_Blood_Info temp;
            int i;
            int j;
            for (i = 0; i < SortList.Length; i++)
            {
                for (j = SortList.Length - 1; j >= i + 1; j--)
                {
                    if (SortList[j - 1].fight_value < SortList[j].fight_value)
                    {
                        temp = SortList[j];
                        SortList[j] = SortList[j - 1];
                        SortList[j - 1] = temp;
                    }
                }
            }
        }

        //Get the enemie information
        BLOOD_ARENA_CONFIG config = UEBloodArenaMan.GetBloodArenaConfig();
        PVPLADDER_CONFIG pvpconfig = UEDataUtil.GetPVPLadderConfig();
        if (pvpconfig == null || config == null)
        {
            return;
        }
        int[] array = config.pl_NPC_tid;
        int[] array2 = config.blood_NPC_tid;
        if (array == null || array2 == null)
        {
            return;
        }

        // These parallel arrays share the sorted order of SortList. Entries that no lookup fills
        // keep 0 or null.
        int[] proflst = new int[SortList.Length];
        int[] genderlst = new int[SortList.Length];
        string[] namelst = new string[SortList.Length];

        //Get the NPC part
        for (int i = 0; i < SortList.Length; i++)
        {
            if (SortList[i].isplayer)
            {
                proflst[i] = SortList[i].prof;
                genderlst[i] = SortList[i].gender;
                DATA_TYPE DataType;
                // Entries flagged as players take their prof and gender straight from the entry,
                // while their name comes from the config record whose id is the roleid.
                MONSTER_CONFIG playermonster = UEGlobal.GetDataMan().GetData((uint)SortList[i].roleid, ID_SPACE.ID_SPACE_CONFIG, out DataType) as MONSTER_CONFIG;
                if (playermonster != null)
                {
                    namelst[i] = playermonster.name;
                }
            }
            else
            {
                int npcid = 0;
                // The roleid is looked up in pl_NPC_tid, and the entry at the same index of
                // blood_NPC_tid gives the monster id. The loop does not break, so the last match
                // wins, and with no match npcid stays 0.
                for (int j = 0; j < array.Length; j++)
                {
                    if (array[j] == (int)SortList[i].roleid)
                    {
                        if (j >= 0 && j < array2.Length)
                        {
                            npcid = array2[j];
                        }
                    }
                }
                DATA_TYPE DataType;
                MONSTER_CONFIG monster = UEGlobal.GetDataMan().GetData((uint)npcid, ID_SPACE.ID_SPACE_CONFIG, out DataType) as MONSTER_CONFIG;
                if (monster != null)
                {
                    namelst[i] = monster.name;
                }
                // Prof and gender for the head icon come from the first ladder entry whose
                // shadow_id equals the roleid. With no match both stay 0.
                for (int j = 0; j < pvpconfig.dataArray.Length; j++)
                {
                    if (pvpconfig.dataArray[j].shadow_id == (int)SortList[i].roleid)
                    {
                        genderlst[i] = pvpconfig.dataArray[j].gender;
                        proflst[i] = pvpconfig.dataArray[j].prof;
                        break;
                    }
                }
            }
        }

        //Assign to the enemie box
        for (int i = 0; i < EnemyNames.Length; i++)
        {
            // Bounds use Info.npcinfo.Length, which equals the length of namelst and the other
            // lists because they were sized from the same array.
            if (i < Info.npcinfo.Length)
            {
                if (EnemyNames[i] != null)
                {
                    EnemyNames[i].gameObject.SetActive(true);
                    EnemyNames[i].text = namelst[i];
                }
                if (i < EnemyIcons.Length)
                {
                    if (EnemyIcons[i] != null)
                    {
                        EnemyIcons[i].gameObject.SetActive(true);
                        UEUITools.SetSpriteName(EnemyIcons[i], UEPlayerUtil.GetHeadIcon(proflst[i], genderlst[i]), UEUITools.SpriteSetType.None);
                    }
                }
            }
            else
            {
                if (EnemyNames[i] != null)
                {
                    EnemyNames[i].gameObject.SetActive(false);
                }
                if (i < EnemyIcons.Length)
                {
                    if (EnemyIcons[i] != null)
                    {
                        EnemyIcons[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    protected override void Tick()
    {
        base.Tick();
        UEDungeon dungeon = UEGlobal.GetDungeon();
        //Calcualte the count down time
        if (dungeon != null)
        {
            if (mConfig == null)
            {
                mConfig = UEDataUtil.GetDungeonConfig(UEBloodArenaMan.BLOOD_INSTANCE_ID);
            }
            if (mConfig != null)
            {
                // Remaining seconds of the dungeon. At or below last_seconds the dialog closes,
                // whether or not the slots were ever filled.
                int lefttime = (int)dungeon.CountDownTime - (int)dungeon.UsedTime;
                if (lefttime <= mConfig.last_seconds)
                {
                    Close();
                }
                else if (isSetPlayerInfo == false)
                {
                    return;
                }
                else if (lefttime <= mConfig.last_seconds + mPlayTime)
                {
                    //Start
                    if (Wating != null)
                    {
                        Wating.SetActive(false);
                    }
                    if (Starting != null)
                    {
                        Starting.SetActive(true);
                    }
                    if (TimeLabel != null)
                    {
                        TimeLabel.gameObject.SetActive(false);
                    }
                }
                else if (lefttime <= mConfig.last_seconds + mCountDownTime)
                {
                    //Counting down
                    if (Wating != null)
                    {
                        Wating.SetActive(false);
                    }
                    if (Starting != null)
                    {
                        Starting.SetActive(false);
                    }
                    if (TimeLabel != null)
                    {
                        TimeLabel.gameObject.SetActive(true);
                        TimeLabel.text = (lefttime - mConfig.last_seconds - mPlayTime).ToString();
                    }
                }
            }
        }
    }
}
