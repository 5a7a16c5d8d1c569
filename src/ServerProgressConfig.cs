/// <summary>
/// Reads ten server progress stages one after another, each created fresh and filled by its own
/// load_data from the shared reader.
/// </summary>
public class ServerProgressConfig : DATA_CONFIG
{
    public class ServerProgress
    {
        public int top_n;
        public int top_arerage_level;
        public int exp_bonus_level_min;
        public int exp_bonus_level_max;
        public float exp_bonus_ratio;
        public int faction_open;
        public int reserved_func_open;

        /// <summary>
        /// Reads seven values per stage; the fifth, exp_bonus_ratio, is a 4-byte float and the rest
        /// are ints, so ten stages take 70 values.
        /// </summary>
        public void load_data(System.IO.BinaryReader br)
        {
            top_n = br.ReadInt32();
            top_arerage_level = br.ReadInt32();
            exp_bonus_level_min = br.ReadInt32();
            exp_bonus_level_max = br.ReadInt32();
            exp_bonus_ratio = br.ReadSingle();
            faction_open = br.ReadInt32();
            reserved_func_open = br.ReadInt32();
        }
    }

    public ServerProgress[] progress = new ServerProgress[10];

    public override void load_data(System.IO.BinaryReader br)
    {
        for (int i = 0; i < progress.Length; ++i)
        {
            progress[i] = new ServerProgress();
            progress[i].load_data(br);
        }
    }
}
