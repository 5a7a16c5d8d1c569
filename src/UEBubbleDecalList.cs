using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts that pop over objects (damage, heals, misses, buffs, money): each lives for its life time,
/// then goes.
/// </summary>
public class UEBubbleDecalList
{
    public enum BUBBLE_TYPE
    {
        BUBBLE_UNKNOWN = 0,
        BUBBLE_SKILL_DAMAGE,
        BUBBLE_CRITICAL_STRIKE,
        BUBBLE_HITMISSED,
        BUBBLE_IMMUNE,
        BUBBLE_INVINCIBLE,
        BUBBLE_PIERCE,
        BUBBLE_HEAL,
        BUBBLE_BUFF,
        BUBBLE_GAIN_MONEY,
    }

    // What to pop: text, colour, where, size, who caused it, and for buffs whether a debuff
    public class BubbleArg
    {
        public BUBBLE_TYPE _type;
        public string _content;
        public Color _col;
        public Vector3 _pos;
        public float _scale;
        public long _idFrom;
        public int debuff;
    }

    // A popped text on its way up
    public class Bubble
    {
        public BubbleArg arg;
        public float time;
    }

    // seconds a bubble lives
    public const float LIFE_TIME = 1.2f;

    private List<Bubble> mBubbles = new List<Bubble>();

    public void Add(BubbleArg arg)
    {
        Bubble bubble = new Bubble();
        bubble.arg = arg;
        bubble.time = 0;
        mBubbles.Add(bubble);
    }

    public void Tick(float deltaSec)
    {
        for (int i = mBubbles.Count - 1; i >= 0; i--)
        {
            mBubbles[i].time += deltaSec;
            if (mBubbles[i].time >= LIFE_TIME)
            {
                mBubbles.RemoveAt(i);
            }
        }
    }
}
