/// <summary>
/// Reads the marriage settings in one pass: engagement and marriage requirements, two wedding
/// entries of eleven ints, a path with male and female end positions, cruise and timeout values,
/// broadcast ids, three skills, five stages, more timeouts, and five marry stages whose names are
/// looked up by id. Nested wedding and stage objects read from the same reader, so their field
/// order is part of the layout. 82 four-byte values are consumed in all.
/// </summary>
public class MARRIED_CONFIG : DATA_CONFIG
{

    public class wedding
    {
        public int facede;
        public int size;
        public int invitation_cost;
        public int invitation_id;
        public int invitation_str;
        public int award_repu;
        public int award_repu_num;
        public int cost_type;
        public int cost_num;
        public int upgrade_type;
        public int upgrade_num;

        /// <summary>
        /// Reads eleven ints in field order; the two wedding slots take 22 ints.
        /// </summary>
        public void load_data(System.IO.BinaryReader br)
        {
            facede = br.ReadInt32();
            size = br.ReadInt32();
            invitation_cost = br.ReadInt32();
            invitation_id = br.ReadInt32();
            invitation_str = br.ReadInt32();
            award_repu = br.ReadInt32();
            award_repu_num = br.ReadInt32();
            cost_type = br.ReadInt32();
            cost_num = br.ReadInt32();
            upgrade_type = br.ReadInt32();
            upgrade_num = br.ReadInt32();
        }
    }

    public class stage
    {
        public int arrive_cd;
        public int arrive_progress_sec;
        public int ring_id;

        /// <summary>
        /// Three ints per stage, fifteen for the five stages.
        /// </summary>
        public void load_data(System.IO.BinaryReader br)
        {
            arrive_cd = br.ReadInt32();
            arrive_progress_sec = br.ReadInt32();
            ring_id = br.ReadInt32();
        }
    }
    
        
    public int engage_item_id;
    public int engage_item_num;
    public int engage_role_lv;

    public int marry_item_id;
    public int marry_item_num;
    public int marry_reputation;
    public int marry_dressId;
    /// <summary>
    /// wedding and stage are classes, so these arrays hold nulls until load_data creates each
    /// element.
    /// </summary>
    public MARRIED_CONFIG.wedding[] weddings = new MARRIED_CONFIG.wedding[2];
    public int path_id;
    public int world_tid;
    public float[] male_path_end_pos = new float[3];
    public float[] female_path_end_pos = new float[3];
    public int cruise_duration;
    public float cruise_speed;
    public int end_timeout;

    public int mine_id;

    public int marry_broadcast_id;
    public int gift_boradcast_id;
    public int divorce_timeout;
    public int remove_engagement_timeout;

    public int[] skills = new int[3];

    public MARRIED_CONFIG.stage[] stages = new MARRIED_CONFIG.stage[5];

    public int engage_timeout;
    public int marry_timeout;

    public int marry_task_id;
    public int marry_title;

    public class MarryStage
    {
        public string name;
        public int min;
        public int max;
    }

    public MARRIED_CONFIG.MarryStage[] marryStages = new MARRIED_CONFIG.MarryStage[5];

    public override void load_data(System.IO.BinaryReader br)
    {
        engage_item_id = br.ReadInt32();
        engage_item_num = br.ReadInt32();
        engage_role_lv = br.ReadInt32();

        marry_item_id = br.ReadInt32();
        marry_item_num = br.ReadInt32();
        marry_reputation = br.ReadInt32();
        marry_dressId = br.ReadInt32();

        for (int i = 0; i < weddings.Length; ++i)
        {
            weddings[i] = new MARRIED_CONFIG.wedding();
            weddings[i].load_data(br);
        }

        // path_id is followed directly by the two position arrays; world_tid is declared before
        // them but read after them.
        path_id = br.ReadInt32();
        for (int i = 0; i < male_path_end_pos.Length; ++i)
        {
            male_path_end_pos[i] = br.ReadSingle();
        }

        for (int i = 0; i < female_path_end_pos.Length; ++i)
        {
            female_path_end_pos[i] = br.ReadSingle();
        }
        
        world_tid = br.ReadInt32();
        cruise_duration = br.ReadInt32();
        cruise_speed = br.ReadSingle();
        end_timeout = br.ReadInt32();

        mine_id = br.ReadInt32();
        
        marry_broadcast_id = br.ReadInt32();
        gift_boradcast_id = br.ReadInt32();

        divorce_timeout = br.ReadInt32();
        remove_engagement_timeout = br.ReadInt32();

        for (int i = 0; i < skills.Length; ++i)
        {
            skills[i] = br.ReadInt32();
        }

        for (int i = 0; i < stages.Length; ++i)
        {
            stages[i] = new MARRIED_CONFIG.stage();
            stages[i].load_data(br);
        }

        engage_timeout = br.ReadInt32();
        marry_timeout = br.ReadInt32();
        marry_task_id = br.ReadInt32();

        marry_title = br.ReadInt32();

        // Each marry stage is stored as a uint string id followed by min and max ints.
        for (int i = 0; i < marryStages.Length; ++i)
        {
            marryStages[i] = new MARRIED_CONFIG.MarryStage();
            uint strId = br.ReadUInt32();
            // The name is resolved at load time through dataman.GetNameByID in the ID_SPACE_CONFIG
            // space, so that lookup must be usable before this record is loaded; only the resolved
            // string is kept, not the id.
            marryStages[i].name = dataman.GetNameByID(ID_SPACE.ID_SPACE_CONFIG, strId);
            marryStages[i].min = br.ReadInt32();
            marryStages[i].max = br.ReadInt32();
        }
    }
};
