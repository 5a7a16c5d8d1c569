// Host player definitions
public class UEHostDef
{
    // Slots of UEPlayer.Reputation
    public enum ReputationIndex
    {
        /// <summary>
        /// Each value is an index into the reputation slots; for example,
        /// PLAYER_REPU_ADVENTURE_LEVEL reads slot 2.
        /// </summary>
        PLAYER_REPU_CONTRIBUTION = 0,
        PLAYER_REPU_CONTRIBUTION_TOTAL = 1,
        PLAYER_REPU_ADVENTURE_LEVEL = 2,
        PLAYER_REPU_EFFORT_ALL = 3,
        PLAYER_REPU_OFFLINE_ROBOT = 4,
    }

    // The host's extended properties, as the server sends them (UEHostPlayer.ExtProp)
    public class HostProp
    {
        public bool IsInited;
        public long exp;
        public int curXP;
        public int maxXP;
        /// <summary>
        /// The array fields are allocated with the object at fixed sizes, 2 for hpGen and 5 for
        /// each of the four per-property arrays. A fresh HostProp therefore holds zeros rather than
        /// null arrays.
        /// </summary>
        public int[] hpGen = new int[2];
        public int mpGen;
        public int xpGen;
        public int[] propDmg = new int[5];
        public int[] propDef = new int[5];
        public int[] master = new int[5];
        public int[] resist = new int[5];
        public float luckHealRate;
        public float runSpeed;
        public float mountSpeed;
        public float flySpeed;
        public int attack;
        public int armor;
        public int dmgLow;
        public int dmgHigh;
        public int def;
        public int specDamage;
        public int specDefense;
        public float dmgRatio;
        public float critRate;
        public float critDmgRatio;
        public float impairCritRate;
        public float impairCritDmgRatio;
        public float luckDmgRate;
        public float directDmgRate;
        public float expAddon;
        public float healAddon;
    }
}
