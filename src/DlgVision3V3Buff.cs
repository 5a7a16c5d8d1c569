/*
 * Runs the blood arena buff shop shown between rounds. A buff-choice message from the server fills
 * the opponent slots, the round markers, the coin balance, the timer and a grid of buyable buffs.
 * Picking a cell checks coins or cash and opens a confirmation box. Its OK sends a purchase, and
 * the reply updates the balance, locks the shop and reports the player ready. isSelected is the
 * shared lock: a successful purchase, a confirmed ready button or a ready flag in the message sets
 * it, and it blocks further picks. Tick counts the timeout down and runs the ready prompt when
 * time is up.
 */
using GNET;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgVision3V3Buff : DlgPanel
{
    /// <summary>
    /// One buyable buff as shown in the grid; entries built from buff_cumulative carry isCumulative
    /// true, and only those get a level bump on their cell after a successful purchase.
    /// </summary>
    public struct BuffCostInfo
    {
        public int buffid;
        public int buffcost;
        public bool isCumulative;
    }

    /// <summary>
    /// Grid cell index equals list index: cumulative buffs first, then non-cumulative ones, rebuilt
    /// on every UpdateBuff.
    /// </summary>
    private List<BuffCostInfo> buffs;
    public DlgGridView GridView;

    /// <summary>
    /// Opponent slots by position; after the sort in UpdateMonsterInfo, slot i shows the entry with
    /// the i-th highest fight value.
    /// </summary>
    public UISprite[] NpcIcons;
    public UILabel[]  NpcNames;
    public UISprite[] NpcTitles;
    public UILabel[]  NpcFightValues;

    /// <summary>
    /// One marker per round; marker i follows bit i of the pass mask from the server.
    /// </summary>
    public GameObject[] ButtleSections;

    public DlgButton  ReadyButton;
    public UILabel    CoinLabel;
    /// <summary>
    /// Token balance as last reported by the server; SelectCell compares it with a buff's cost to
    /// choose between the coin confirmation and the cash confirmations.
    /// </summary>
    private uint buffcoin = 0;

    public UILabel TimeLeftLabel;
    /// <summary>
    /// Timeout in seconds from the server message; Tick compares it with the whole seconds elapsed
    /// since starttime, which is in milliseconds.
    /// </summary>
    private float countdowntime;
    private uint  starttime;
    private bool  isCountingDown;
    public  UILabel TitleLabel;

    /// <summary>
    /// Buff ids bought in the current round; a pick of an id already here is ignored, and the list
    /// is emptied whenever a non-empty buff list is built.
    /// </summary>
    private List<int> selectedBuffIds;
    /// <summary>
    /// Lock for the round: once true, SelectCell ignores picks and the ready button only shows a
    /// notice; UpdateBuff resets it to false.
    /// </summary>
    private bool isSelected;
    /// <summary>
    /// Cell of the last confirmed purchase box, kept so that BuffBuyRe can raise its level label
    /// when the server reply arrives.
    /// </summary>
    private DlgVisionBuffCell selectedCell;

    public DlgVision3V3Buff()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        ReadyButton.SetOnClickCallback(ReadyButtonCallBack);
        if(ReadyButton != null)
        {
            ReadyButton.SetGray(false);
        }

        // The lists are created before the Update calls below, which read them.
        selectedBuffIds = new List<int>();
        buffs = new List<BuffCostInfo>();
        // With a null npc array this returns at its first check, so the opponent widgets are left
        // untouched until a real message arrives.
        UpdateMonsterInfo(null, false);
        UpdateBattleNumber(0);
        // The timer is zeroed but stays switched off, so Tick does nothing until UpdateBuff starts
        // it.
        UpdateTimeLeft(0);
        SetCountDownStart(false);

        if(NpcTitles != null)
        {
            for(int i = 0; i < NpcTitles.Length; ++i)
            {
                if(NpcTitles[i] != null)
                {
                    NpcTitles[i].gameObject.SetActive(true);
                }
            }
        }
        isSelected = false;
        SetEnable(true);
        SetBuffGridViewGrayAndEnable(true);
    }



    public override void OnShow()
    {
        base.OnShow();
    }

    /// <summary>
    /// Applies a buff-choice message. It first clears the previous round's lock and selection. It
    /// then refreshes the title, markers, opponents, buff list, coins and timer, and rebuilds the
    /// grid from buffs. Last, it locks everything again if the message says the player is already
    /// ready.
    /// </summary>
    public void UpdateBuff(UEGSS2CBloodArenaBuffChoose info)
    {
        if(info == null)
        {
            return;
        }
        // Unlocking before the refill keeps a lock from the last round from carrying over into
        // this one.
        selectedCell = null;
        isSelected = false;
        SetEnable(true);
        SetBuffGridViewGrayAndEnable(true);
        if(ReadyButton != null)
        {
            ReadyButton.SetGray(false);
        }

        UpdateTitle(info.next_section);
        UpdateBattleNumber(info.pass);
        UpdateMonsterInfo(info.npc, true);
        UpdateBuffList(info);
        UpdateCoinLeft(info.token);
        // The timer restarts from now with the server timeout; the label shows the full value
        // until the first Tick updates it.
        UpdateTimeLeft(info.time_out);
        UpdateTimeDisplay((int)info.time_out);
        SetCountDownStart(true);
        if(buffs != null)
        {
            // One cell per buffs entry; CreateCell fills each cell and SelectCell handles picks.
            GridView.Init(buffs.Count, CreateCell, SelectCell);
            GridView.UpdateView();
        }
        // The ready lock comes after Init and UpdateView, so SetBuffGridViewGrayAndEnable acts on
        // the cell list as it stands after the rebuild.
        if(info.ready)
        {
            isSelected = true;
            SetEnable(false);
            if (ReadyButton != null)
            {
                ReadyButton.SetGray(true);
            }
            SetBuffGridViewGrayAndEnable(false);
        }
    }

    /// <summary>
    /// Fills a grid cell from buffs by index; cells of another type and indexes past the list are
    /// left as they are.
    /// </summary>
    private void CreateCell(DlgGridCell gridcell, int index)
    {
        DlgVisionBuffCell cell = gridcell as DlgVisionBuffCell;
        if(cell == null)
        {
            return;
        }
        if(buffs != null && index < buffs.Count)
        {
            cell.SetData(buffs[index], index, SelectCell);
        }
    }

    /// <summary>
    /// Handles a pick of a grid cell. It is ignored while the shop is locked or when the buff id
    /// was already bought. Otherwise it opens a confirmation box whose OK goes to RegisterConfirm
    /// with the index, a flag (false when coins pay, true when cash pays) and the cell.
    /// </summary>
    private void SelectCell(DlgGridCell gridcell, int index)
    {
        if(buffs == null || selectedBuffIds == null || isSelected == true)
        {
            return;
        }
        if(isSelected == true)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_BUY_FINISH"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        if(index < 0 || index > buffs.Count)
        {
            return;
        }

        if(selectedBuffIds.Contains(buffs[index].buffid))
        {
            return;
        }

        // The coins cover the full price, so the box asks to spend buffcost tokens.
        if(buffcoin >= buffs[index].buffcost)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("BLOOD_BUY_ASK"), buffs[index].buffcost), UEGlobal.GetString("BLOOD_BUY_TITLE"),
                RegisterConfirm, index, false, gridcell);
        }
        else
        {
            UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
            if(hostTreasure == null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_BUY_NOT"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            long needbindcash = buffs[index].buffcost*UEBloodArenaMan.Cash_Per_Token;
            // Only the shortfall is charged in cash, at Cash_Per_Token per token: with a cost of
            // 5, 2 coins and a rate of 10, needcash is (5 - 2) * 10 = 30.
            int needcash = (int)(buffs[index].buffcost - buffcoin) * UEBloodArenaMan.Cash_Per_Token;
            // Cases in order: CheckBindCash accepts needcash; some BindCash plus Cash reaches it,
            // and the box shows the BindCash part and the Cash remainder; no BindCash but Cash
            // reaches it; otherwise a not-enough notice and no box.
            if (hostTreasure.CheckBindCash(needcash))
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("BLOOD_BUY_ASK2"), needcash), UEGlobal.GetString("BLOOD_BUY_TITLE2"),
                    RegisterConfirm, index, true, gridcell);
            }
            else if(hostTreasure.BindCash > 0 && hostTreasure.Cash + hostTreasure.BindCash >= needcash && hostTreasure.BindCash < needcash)
            {
                // Example: needcash 30 with BindCash 12 and Cash 25 passes the check (37 >= 30),
                // and the box shows 12 from BindCash and 18 to pay.
                long localbindcash = hostTreasure.BindCash;
                long needmoney = needcash - localbindcash;
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("BLOOD_BUY_ASK3"), localbindcash, needmoney), UEGlobal.GetString("BLOOD_BUY_TITLE2"), 
                    RegisterConfirm, index, true, gridcell);
            }
            else if(hostTreasure.BindCash == 0 && hostTreasure.Cash >= needcash)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("BLOOD_BUY_ASK4"), needcash),
                    UEGlobal.GetString("BLOOD_BUY_TITLE2"), RegisterConfirm, index, true, gridcell);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_BUY_NOT"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
    }

    /// <summary>
    /// Purchase confirmation callback; only OK acts. The index is checked again against buffs
    /// because UpdateBuff can rebuild the list while the box is open. The request sends the buff id
    /// and its price, and the result arrives in BuffBuyRe.
    /// </summary>
    private void RegisterConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if(whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            int index = (int)info1;
            // Kept for BuffBuyRe, which updates this cell's level label on success.
            selectedCell = info3 as DlgVisionBuffCell;
            if(buffs == null)
            {
                return;
            }
            if(index < 0 || index >= buffs.Count)
            {
                return;
            }
            UEC2SCmd.BloodArenaBuffBuy(buffs[index].buffid, (uint)buffs[index].buffcost);
        }
    }

    /// <summary>
    /// Server reply to a purchase. On success it records the bought id, takes the coin balance from
    /// the reply, locks the shop and at once reports the player ready, so a round allows one
    /// successful purchase. On failure only a notice is shown and picks stay open.
    /// </summary>
    public void BuffBuyRe(UEGSS2CBloodBuffBuy cmd)
    {
        if(cmd == null)
        {
            return;
        }
        if(cmd.isSucceed == true)
        {
            if(selectedCell != null && selectedCell.isCumulative)
            {
                if(selectedCell.BuffLevel_Node != null)
                {
                    selectedCell.BuffLevel_Node.gameObject.SetActive(true);
                }
                if(selectedCell.BuffLevelLabel != null)
                {
                    // Shows the next level locally, so a cell at level 2 displays 3, without
                    // waiting for a new buff list.
                    int level = selectedCell.bufflevel + 1;
                    selectedCell.BuffLevelLabel.text = level.ToString();
                }
            }

            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_BUY_SUCCESS"), DlgTipMan.MessageType.ERROR, false);
            selectedBuffIds.Add(cmd.buffId);
            // The balance comes from the server reply rather than from subtracting the price here.
            UpdateCoinLeft(cmd.coinleft);

            isSelected = true;
            SetEnable(false);
            if (ReadyButton != null)
            {
                ReadyButton.SetGray(true);
            }
            SetBuffGridViewGrayAndEnable(false);

            UEC2SCmd.BloodArenaPlayerReady();
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_BUY_FAIL"), DlgTipMan.MessageType.ERROR, false);
        }
    }

    /// <summary>
    /// Runs the buff timer. Elapsed time is counted in whole seconds because the integer
    /// millisecond difference is divided by the integer 1000, so 2500 ms gives 2.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        if(isCountingDown == true)
        {
            float timepassed = (UETimeUtil.GetMilliSecond() - starttime) / 1000;
            if(timepassed >= countdowntime)
            {
                // The countdown is switched off first so that the timeout branch runs only once.
                SetCountDownStart(false);
                UpdateTimeDisplay(0);
                // On timeout the ready handler runs as if the button had been pressed: an unlocked
                // player gets the finish prompt and a locked one a notice.
                ReadyButtonCallBack();
                DlgMsgBox msgbox = UIManager.Instance.GetDialog<DlgMsgBox>();
                if(msgbox != null)
                {
                    msgbox.Close();
                }
            }
            else
            {
                // For example, a 30 second countdown with 12 seconds passed shows 18.
                int timeleft = (int)countdowntime - (int)timepassed;
                UpdateTimeDisplay(timeleft);
            }
        }
    }

    /// <summary>
    /// A negative section number leaves the title unchanged.
    /// </summary>
    private void UpdateTitle(long nextsectoin)
    {
        if(nextsectoin < 0)
        {
            return;
        }
        if(TitleLabel != null)
        {
            TitleLabel.text = string.Format(UEGlobal.GetString("BLOOD_NEXTSECTION"), nextsectoin);
        }
    }

    /// <summary>
    /// Shows round marker i when bit i of mask is set and hides it otherwise; mask 5 (binary 101)
    /// shows markers 0 and 2 and hides marker 1. SetActive is called only when the state changes.
    /// </summary>
    private void UpdateBattleNumber(long mask)
    {
        if(ButtleSections == null)
        {
            return;
        }
        for(int i = 0; i < ButtleSections.Length; ++i)
        {
            if(ButtleSections[i] == null)
            {
                continue;
            }
            long bitvalue = 0x01 << i;
            if((bitvalue & mask) != 0)
            {
                if(ButtleSections[i].gameObject.activeSelf == false)
                {
                    ButtleSections[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if(ButtleSections[i].gameObject.activeSelf == true)
                {
                    ButtleSections[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Fills the opponent slots. It returns without touching any widget if the data or configs are
    /// missing or npc is empty. Otherwise it sorts npc, derives a name, profession and gender for
    /// each entry, and writes entry i into slot i.
    /// </summary>
    private void UpdateMonsterInfo(UEGSS2CBloodArenaBuffChoose.NPC_Blood_Info[] npc, bool isshow)
    {
        UEBloodArenaMan manager = UEGlobal.GetBloodArenaMan();
        if(npc == null || NpcNames == null || NpcIcons == null || manager == null || NpcFightValues == null)
        {
            return;
        }
        if(npc.Length == 0)
        {
            return;
        }
        BLOOD_ARENA_CONFIG bloodconfig = UEBloodArenaMan.GetBloodArenaConfig();
        PVPLADDER_CONFIG   pvpconfig   = UEDataUtil.GetPVPLadderConfig();
        if(bloodconfig == null || pvpconfig == null)
        {
            return;
        }
        if(bloodconfig.NPC_tid == null || pvpconfig.dataArray == null)
        {
            return;
        }
        int[] playerids = bloodconfig.pl_NPC_tid;
        int[] monsterids = bloodconfig.blood_NPC_tid;
        if(playerids == null || monsterids == null)
        {
            return;
        }

        // 按战力从高到低排序
        UEGSS2CBloodArenaBuffChoose.NPC_Blood_Info[] sortednpcinfo = npc;
        // sortednpcinfo refers to the same array as npc, so this bubble sort reorders the
        // message's own npc array; fight values 300, 900, 500 end up as 900, 500, 300.
        for (int i = 0; i < sortednpcinfo.Length; ++i)
        {
            for (int j = sortednpcinfo.Length - 1; j >= i + 1; j--)
            {
                if (sortednpcinfo[j - 1].fight_value < sortednpcinfo[j].fight_value)  // 临时变量保存较小的数(换位)
                {
                    UEGSS2CBloodArenaBuffChoose.NPC_Blood_Info temp = sortednpcinfo[j];
                    sortednpcinfo[j] = sortednpcinfo[j - 1];
                    sortednpcinfo[j - 1] = temp;
                }
            }
        }

        int[] prolist    = new int[sortednpcinfo.Length];
        int[] genderlist = new int[sortednpcinfo.Length];
        string[] names   = new string[sortednpcinfo.Length];
        for (int i = 0; i < sortednpcinfo.Length; ++i)
        {
            // Player entries take profession and gender from the message, and the name from the
            // config entry whose id is roleid.
            if(sortednpcinfo[i].isplayer)
            {
                prolist[i] = sortednpcinfo[i].prof;
                genderlist[i] = sortednpcinfo[i].gender;

                DATA_TYPE dt;
                MONSTER_CONFIG config = UEGlobal.GetDataMan().GetData((uint)sortednpcinfo[i].roleid, ID_SPACE.ID_SPACE_CONFIG, out dt) as MONSTER_CONFIG;
                if(config != null)
                {
                    names[i] = config.name;
                }
            }
            else
            {
                // Other entries map roleid through pl_NPC_tid to the same position in
                // blood_NPC_tid to find the config that gives the name. The loop does not stop at
                // a match, so the last match wins; with no match, monsterid stays 0.
                int monsterid = 0;
                for(int j = 0; j < playerids.Length; ++j)
                {
                    if(playerids[j] == (int)sortednpcinfo[i].roleid && j >= 0 && j < monsterids.Length)
                    {
                        monsterid = monsterids[j];
                    }
                }
                DATA_TYPE dt;
                MONSTER_CONFIG config = UEGlobal.GetDataMan().GetData((uint)monsterid, ID_SPACE.ID_SPACE_CONFIG, out dt) as MONSTER_CONFIG;
                if (config != null)
                {
                    names[i] = config.name;
                }

                // Profession and gender come from the first PVP ladder entry whose shadow_id
                // equals roleid; with no match both stay 0 and the name stays null.
                for (int j = 0; j < pvpconfig.dataArray.Length; ++j)
                {
                    if(pvpconfig.dataArray[j].shadow_id == (int)sortednpcinfo[i].roleid)
                    {
                        genderlist[i] = pvpconfig.dataArray[j].gender;
                        prolist[i]    = pvpconfig.dataArray[j].prof;
                        break;
                    }
                }
            }
        }
        // The slot count follows NpcNames, and icon and fight-value slots are touched only at the
        // same positions. With isshow true, slots past the npc count get null text and a hidden
        // icon. With isshow false every slot is hidden.
        if(NpcNames != null)
        {
            for(int i = 0; i < NpcNames.Length; ++i)
            {
                if(NpcNames[i] != null)
                {
                    if(isshow)
                    {
                        NpcNames[i].gameObject.SetActive(true);
                        if(i < sortednpcinfo.Length)
                        {
                            NpcNames[i].text = names[i];
                        }
                        else
                        {
                            NpcNames[i].text = null;
                        }
                    }
                    else
                    {
                        NpcNames[i].gameObject.SetActive(false);
                    }
                }

                if(i < NpcIcons.Length && NpcIcons[i] != null)
                {
                    if(isshow)
                    {
                        NpcIcons[i].gameObject.SetActive(true);
                        if(i < sortednpcinfo.Length)
                        {
                            UEUITools.SetSpriteName(NpcIcons[i], UEPlayerUtil.GetHeadIcon(prolist[i], genderlist[i]));
                        }
                        else
                        {
                            NpcIcons[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        NpcIcons[i].gameObject.SetActive(false);
                    }
                }

                if (i < NpcFightValues.Length && NpcFightValues[i] != null)
                {
                    if(isshow)
                    {
                        NpcFightValues[i].gameObject.SetActive(true);
                        if (i < sortednpcinfo.Length)
                        {
                            NpcFightValues[i].text = sortednpcinfo[i].fight_value.ToString();
                        }
                        else
                        {
                            NpcFightValues[i].text = null;
                        }
                    }
                    else
                    {
                        NpcFightValues[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds buffs from the message. If either buff array is null or empty, the list stays empty
    /// and the grid gets no cells. Otherwise the bought-id list is reset for the new round.
    /// </summary>
    private void UpdateBuffList(UEGSS2CBloodArenaBuffChoose info)
    {
        buffs.Clear();
        if(info == null)
        {
            return;
        }
        if(info.buff_cumulative == null || info.buff_non_cumulative == null)
        {
            return;
        }
        if(info.buff_cumulative.Length == 0 || info.buff_non_cumulative.Length == 0)
        {
            return;
        }
        List<int> costlist = new List<int>();
        costlist.Clear();

        for(int i = 0; i < info.buff_cumulative.Length; ++i)
        {
            BuffCostInfo costinfo = new BuffCostInfo();
            costinfo.buffid = info.buff_cumulative[i].id;
            costinfo.buffcost = info.buff_cumulative[i].price;
            costinfo.isCumulative = true;
            buffs.Add(costinfo);
        }
        for(int i = 0; i < info.buff_non_cumulative.Length; ++i)
        {
            BuffCostInfo costinfo = new BuffCostInfo();
            costinfo.buffid = info.buff_non_cumulative[i].id;
            costinfo.buffcost = info.buff_non_cumulative[i].price;
            costinfo.isCumulative = false;
            buffs.Add(costinfo);
        }

        if(selectedBuffIds == null)
        {
            selectedBuffIds = new List<int>();
        }
        else
        {
            selectedBuffIds.Clear();
        }
    }

    /// <summary>
    /// Stores the balance reported by the server and shows it.
    /// </summary>
    private void UpdateCoinLeft(uint coin)
    {
        buffcoin = coin;
        if(CoinLabel != null)
        {
            CoinLabel.text = buffcoin.ToString();
        }
    }

    /// <summary>
    /// Records the start in milliseconds and the timeout in seconds; Tick compares the two.
    /// </summary>
    private void UpdateTimeLeft(uint time)
    {
        starttime     = UETimeUtil.GetMilliSecond();
        countdowntime = time;
    }

    private void UpdateTimeDisplay(int time)
    {
        if(TimeLeftLabel != null)
        {
            TimeLeftLabel.text = time.ToString();
        }
    }

    private void SetCountDownStart(bool isstart)
    {
        isCountingDown = isstart;
    }

    /// <summary>
    /// Handler for both the ready button and the timeout: an unlocked player gets a finish prompt
    /// that leads to FinishBuyConfirm, and a locked one only a notice.
    /// </summary>
    private void ReadyButtonCallBack()
    {
        if(isSelected == false)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("BLOOD_BUY_FINISH_ENSURE"), null, FinishBuyConfirm);
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_BUY_FINISH"), DlgTipMan.MessageType.ERROR, false);
        }
    }

    /// <summary>
    /// On OK it reports ready to the server and locks the shop without a purchase; other buttons
    /// leave the shop open.
    /// </summary>
    private void FinishBuyConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if(whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.BloodArenaPlayerReady();
            SetEnable(false);
            SetBuffGridViewGrayAndEnable(false);
            if (ReadyButton != null)
            {
                ReadyButton.SetGray(true);
            }
            isSelected = true;
        }
    }

    /// <summary>
    /// Switches the buy button on every DlgVisionBuffCell the grid returns at the time of the call;
    /// null entries and cells of another type are skipped.
    /// </summary>
    private void SetBuffGridViewGrayAndEnable(bool isEnable)
    {
        if(GridView == null)
        {
            return;
        }

        List<DlgGridCell> celllist = GridView.GetCellList();
        if(celllist != null)
        {
            for (int i = 0; i < celllist.Count; ++i)
            {
                if (celllist[i] != null)
                {
                    DlgVisionBuffCell cell = celllist[i] as DlgVisionBuffCell;
                    if (cell != null)
                    {
                        cell.SetBuyButtonActive(isEnable);
                    }
                }
            }
        }
    }
}
