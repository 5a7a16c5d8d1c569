/*
 * Runs the home-visit browser. On init it builds one tab per visit type, opens a separate
 * DlgHomeVisit list panel and requests the house list from the server. UpdateData takes the reply,
 * keeps the full list and splits it into friend and league lists. It then reselects the current
 * tab so OnTabSelectCallBack pushes the matching list into the panel. Tick counts elapsed
 * milliseconds and, once the period fills, asks again and pauses the counter until UpdateData
 * accepts a reply; closing or hiding this dialog also closes the list panel.
 */
using System.Linq;
using System.Text;

using GNET;
using GNET.Common;

public class DlgHomeVisitmain : DlgPanel
{
    /// <summary>
    /// Page size handed to the list panel for every tab.
    /// </summary>
    private const int CELLS_PER_PAGE = 20;
    /// <summary>
    /// Refresh period in milliseconds (120000 ms is two minutes), compared against the whole
    /// milliseconds that Tick feeds the counter.
    /// </summary>
    private const int REFRESH_PERIOD = 120000;
    public DlgTabView tabView;
    private DlgHomeVisit homevisit_panel;

    /// <summary>
    /// Values double as tab indices and as the suffix of the tab-name string keys, and Count sizes
    /// the tab name array.
    /// </summary>
    public enum NormalHouseVisitType
    {
        AnyOne,
        Friend,
        League,

        Count
    }

    private string[] tabNames = new string[(int)NormalHouseVisitType.Count];
    /// <summary>
    /// Stays null until the first accepted reply, so selecting the AnyOne tab before then leaves
    /// the panel untouched.
    /// </summary>
    private RpcDataVector<GNET.Rpcdata.HouseItem> totalNormalHouseInfo;
    /// <summary>
    /// Filtered subsets are created once and cleared and refilled from totalNormalHouseInfo on each
    /// accepted reply.
    /// </summary>
    private RpcDataVector<GNET.Rpcdata.HouseItem> friendNormalHouseInfo = new RpcDataVector<GNET.Rpcdata.HouseItem>();
    private RpcDataVector<GNET.Rpcdata.HouseItem> leagueNormalHouseInfo = new RpcDataVector<GNET.Rpcdata.HouseItem>();

    private UECounter refresh_Counter;
    /// <summary>
    /// Last selected tab, starting at 0 (AnyOne); UpdateData reselects it so a refresh keeps the
    /// user's tab.
    /// </summary>
    private int select_index;

    public override void OnInit()
    {
        base.OnInit();
        refresh_Counter = new UECounter();
        refresh_Counter.period = REFRESH_PERIOD;
        refresh_Counter.pause = false;

        for (int i = 0; i < tabNames.Length; i++)
        {
            // Keys run from HOME_NORMAL_HOUSE_VISIT_TYPE_0 to _2, one per enum value before Count.
            tabNames[i] = UEGlobal.GetString("HOME_NORMAL_HOUSE_VISIT_TYPE_" + i);
        }

        if (tabView != null)
        {
            tabView.Init(tabNames, OnTabSelectCallBack);
            tabView.UpdateView(-1);
        }

        // The list panel is a separate dialog; this one feeds it data and closes it along with
        // itself.
        homevisit_panel = UIManager.Instance.OpenDialog<DlgHomeVisit>(false);

        AskForData();
    }

    /// <summary>
    /// Called on user selection and from UpdateData; it gives the chosen list to the panel and
    /// records the index even when the panel or data is missing.
    /// </summary>
    private void OnTabSelectCallBack(DlgGridCell cell, int index)
    {
        switch (index)
        {
            case (int)NormalHouseVisitType.AnyOne:
                if (homevisit_panel != null && totalNormalHouseInfo != null)
                {
                    homevisit_panel.InitVisitList(CELLS_PER_PAGE, totalNormalHouseInfo);
                }
                select_index = index;
                break;
            case (int)NormalHouseVisitType.Friend:
                if (homevisit_panel != null && friendNormalHouseInfo != null)
                {
                    homevisit_panel.InitVisitList(CELLS_PER_PAGE, friendNormalHouseInfo);
                    // An empty friend list still resets the panel to empty, then shows an error
                    // tip.
                    if (friendNormalHouseInfo == null || friendNormalHouseInfo.Count == 0)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_FRIEND_HERE"), DlgTipMan.MessageType.ERROR);
                    }
                }
                select_index = index;
                break;
            case (int)NormalHouseVisitType.League:
                if (homevisit_panel != null && leagueNormalHouseInfo != null)
                {
                    homevisit_panel.InitVisitList(CELLS_PER_PAGE, leagueNormalHouseInfo);
                    // Same as the friend case: an empty league list clears the panel and shows its
                    // own tip.
                    if (leagueNormalHouseInfo == null || leagueNormalHouseInfo.Count == 0)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_LEAGUE_HERE"), DlgTipMan.MessageType.ERROR);
                    }
                }
                select_index = index;
                break;
        }
    }

    private void AskForData()
    {
        UEGameRun game_run = UEGlobal.GetGameRun();
        if (null == game_run)
            return;
        // The request is keyed by the current world instance and the host player; the reply comes
        // back through UpdateData.
        UEC2SDlv.AskNormalHouseList(game_run.GameWorld.InstanceID, UEGlobal.GetHostPlayerID());
    }

    public void UpdateData(GNET.NormalHouseListGet_Re protocol)
    {
        if (protocol == null)
            return;

        UEGameRun game_run = UEGlobal.GetGameRun();
        if (null == game_run)
            return;

        // A reply for a different world instance is logged and dropped, and refresh_Counter is
        // left as it was.
        if (game_run.GameWorld.InstanceID != protocol.world_id)
        {
            BelraVex.UELogMan.LogError("Replay House Data With Wrong world id. Current world is: "
                                             + game_run.GameWorld.InstanceID + " and the cmd replay:" + protocol.world_id,
                                               BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        if (protocol.house_item_vector == null)
        {
            return;
        }

        totalNormalHouseInfo = protocol.house_item_vector;
        friendNormalHouseInfo.Clear();
        leagueNormalHouseInfo.Clear();

        // The host's own role id is excluded from the league list only, so the host's house can
        // still appear under AnyOne and Friend.
        long exception = UEGlobal.GetHostPlayerID();

        for (int i = 0; i < totalNormalHouseInfo.Count; i++)
        {
            // Entries that are not HouseItem are skipped; one house can land in both the friend
            // and league lists.
            GNET.Rpcdata.HouseItem housetem = totalNormalHouseInfo[i] as GNET.Rpcdata.HouseItem;
            if (housetem == null)
                continue;

            // Friend
            if (0 != housetem.is_friend)
            {
                friendNormalHouseInfo.Add(housetem);
            }

            if (0 != housetem.is_leaguemate && housetem.roleid != exception)
            {
                leagueNormalHouseInfo.Add(housetem);
            }
        }

        // Update data
        if (tabView != null)
            tabView.SelectCell(select_index, true);
        // Resumes the counter that Tick paused when it sent this request.
        if (refresh_Counter != null)
            refresh_Counter.pause = false;
    }

    public override void Close()
    {
        base.Close();
        if (null != homevisit_panel)
            homevisit_panel.Close();
    }

    public override void Hide()
    {
        base.Hide();
        // Hiding this dialog closes the list panel rather than hiding it.
        if (null != homevisit_panel)
            homevisit_panel.Close();
    }

	protected override void Tick()
	{
        base.Tick();
        if (refresh_Counter != null)
        {
            // Converts seconds to whole milliseconds, e.g. 0.0167 s becomes 16 ms, with the
            // fraction dropped every frame.
            int tick = (int)(UnityEngine.Time.deltaTime * 1000.0f);
            // When IncCounter reports the period reached, a new request goes out and the counter
            // is reset and paused until UpdateData resumes it.
            if (refresh_Counter.IncCounter((uint)tick))
            {
                // Ask to retrieve data from server
                AskForData();
                refresh_Counter.Reset(false);
                refresh_Counter.pause = true;
            }
        }
	}
}
