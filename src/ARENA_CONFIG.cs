/*
 * Fills an arena record from a binary stream in one fixed order: two open-time windows, eight int
 * settings, six money and six cash award tiers of two items each, then 30 title thresholds with
 * text ids. The stream order, not the declaration order, sets the layout; openTimes is declared
 * after the ints but read first. Every slot of every fixed-size array is read, so apart from what
 * WEEKDAY_TIME.load_data reads, the record always consumes the same number of ints.
 */
using System.IO;

public class ARENA_CONFIG : DATA_CONFIG
{
    public struct OpenTime
    {
        public WEEKDAY_TIME start;
        public WEEKDAY_TIME end;
    }

    public int award_time;
    public int award_mail_tid;
    public int top_mail_tid;
    public int cash_reset_tid;
    public int money_ticket_tid;
    public int money_ticket_price;
    public int cash_ticket_tid;
    public int cash_ticket_price;
    public ARENA_CONFIG.OpenTime[] openTimes = new ARENA_CONFIG.OpenTime[2];
    public struct Award_Item
    {
        public int id;
        public int mount;
    }

    public struct Arena_Award
    {
        public ARENA_CONFIG.Award_Item[] awards;
    }

    public struct Arean_Title_Text_Id
    {
        public int threshold;
        public int text_id;
    }

    public ARENA_CONFIG.Arena_Award[] moneyAwards = new ARENA_CONFIG.Arena_Award[6];
    public ARENA_CONFIG.Arena_Award[] cashAwards = new ARENA_CONFIG.Arena_Award[6];
    public ARENA_CONFIG.Arean_Title_Text_Id[] topTitleTextIds = new ARENA_CONFIG.Arean_Title_Text_Id[30];
    public override void load_data(BinaryReader br)
    {
        for (int i = 0; i < openTimes.Length; ++i)
        {
            // Assigning through openTimes[i] writes into the array element itself, because array
            // elements of a struct type are variables; copying the struct to a local first would
            // leave the array unchanged.
            openTimes[i].start = new WEEKDAY_TIME();
            openTimes[i].start.load_data(br);
            openTimes[i].end = new WEEKDAY_TIME();
            openTimes[i].end.load_data(br);
        }
        
        award_time = br.ReadInt32();
        award_mail_tid = br.ReadInt32();
        top_mail_tid = br.ReadInt32();
        cash_reset_tid = br.ReadInt32();
        money_ticket_tid = br.ReadInt32();
        money_ticket_price = br.ReadInt32();
        cash_ticket_tid = br.ReadInt32();
        cash_ticket_price = br.ReadInt32();

        for (int i = 0; i < moneyAwards.Length; ++i)
        {
            // Each tier gets a new two-item array, so 6 tiers × 2 items × 2 ints gives 24 ints
            // here and 24 more for the cash tiers.
            moneyAwards[i].awards = new ARENA_CONFIG.Award_Item[2];
            for (int j = 0; j < moneyAwards[i].awards.Length; ++j)
            {
                moneyAwards[i].awards[j].id = br.ReadInt32();
                moneyAwards[i].awards[j].mount = br.ReadInt32();
            }
        }

        for (int i = 0; i < cashAwards.Length; ++i)
        {
            cashAwards[i].awards = new ARENA_CONFIG.Award_Item[2];
            for (int j = 0; j < cashAwards[i].awards.Length; ++j)
            {
                cashAwards[i].awards[j].id = br.ReadInt32();
                cashAwards[i].awards[j].mount = br.ReadInt32();
            }
        }

        for (int i = 0; i < topTitleTextIds.Length; ++i)
        {
            topTitleTextIds[i].threshold = br.ReadInt32();
            topTitleTextIds[i].text_id = br.ReadInt32();
        }
    }
}
