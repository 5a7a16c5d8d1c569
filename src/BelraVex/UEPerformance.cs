/*
 * Adds up model load timings in one instance created on first use, keeping a count, a running
 * total and the slowest load with its name.
 */
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 性能统计: 记录每个玩家模型的加载用时
    /// </summary>
    public class UEPerformance
    {
        private static UEPerformance sInstance = null;

        public static UEPerformance GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = new UEPerformance();
            }
            return sInstance;
        }

        public int LoadPlayerCount { get; private set; }
        public float TotalLoadPlayerTime { get; private set; }
        public float MaxLoadPlayerTime { get; private set; }
        public string MaxLoadPlayerName { get; private set; }

        public float AverageLoadPlayerTime
        {
            // Total divided by count, and 0 before any sample, so there is no division by zero.
            get { return LoadPlayerCount > 0 ? TotalLoadPlayerTime / LoadPlayerCount : 0; }
        }

        public void AddLoadPlayerTime(string name, float time)
        {
            ++LoadPlayerCount;
            TotalLoadPlayerTime += time;
            // A strict comparison keeps the first name on ties; since the maximum starts at 0,
            // zero or negative times never set a name.
            if (time > MaxLoadPlayerTime)
            {
                MaxLoadPlayerTime = time;
                MaxLoadPlayerName = name;
            }
        }
    }
}
