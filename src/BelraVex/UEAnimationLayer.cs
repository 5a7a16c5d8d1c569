/*
 * A fixed set of animation layers, each a single shared instance with a numeric value and a name.
 * Because no other instances exist, layers can be compared by reference, and the < and > operators
 * compare their values. Lookups by name or value fall back to None.
 */
using System;

namespace BelraVex
{
    /// <summary>
    /// 动画层, 数值越大越优先
    /// </summary>
    public class UEAnimationLayer
    {
        public static readonly UEAnimationLayer None = new UEAnimationLayer(-1, "None");
        public static readonly UEAnimationLayer Base = new UEAnimationLayer(0, "Base");
        public static readonly UEAnimationLayer Move = new UEAnimationLayer(1, "Move");
        public static readonly UEAnimationLayer Action = new UEAnimationLayer(2, "Action");
        public static readonly UEAnimationLayer Skill = new UEAnimationLayer(3, "Skill");
        public static readonly UEAnimationLayer Death = new UEAnimationLayer(4, "Death");

        /// <summary>
        /// Must stay below the six layer fields. Static fields initialise in text order, so moving
        /// this line up would fill the array with nulls.
        /// </summary>
        private static readonly UEAnimationLayer[] sLayers = new UEAnimationLayer[] { None, Base, Move, Action, Skill, Death };

        /// <summary>
        /// Private, so no layers can exist beyond the static ones.
        /// </summary>
        private UEAnimationLayer(int value, string name)
        {
            Value = value;
            Name = name;
        }

        public int Value { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// 按名字取层, 不认识的名字为None
        /// </summary>
        public static UEAnimationLayer GetByName(string name)
        {
            for (int i = 0; i < sLayers.Length; ++i)
            {
                // The match is exact and case-sensitive, so "base" gives None.
                if (sLayers[i].Name == name)
                {
                    return sLayers[i];
                }
            }
            return None;
        }

        public static UEAnimationLayer GetByValue(int value)
        {
            for (int i = 0; i < sLayers.Length; ++i)
            {
                // A value of -1 returns None itself, so None also covers unknown values.
                if (sLayers[i].Value == value)
                {
                    return sLayers[i];
                }
            }
            return None;
        }

        public static bool operator <(UEAnimationLayer a, UEAnimationLayer b)
        {
            // There is no null check, so both sides must be layers. == is not overloaded and stays
            // reference equality.
            return a.Value < b.Value;
        }

        public static bool operator >(UEAnimationLayer a, UEAnimationLayer b)
        {
            return a.Value > b.Value;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
