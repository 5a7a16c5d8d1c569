using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's fight power by part, as UEGSS2CPlayerFightValue sends it. A change of a part is
/// announced (DlgFightPointNotice) unless a level-up or reset asked for a quiet spell first; a
/// revive, a failed dungeon or a lost PvP match opens the fight power advice (DlgFightPower).
/// </summary>
public class UEFightPowerMan
{
    public enum FPType
    {
        EQUIP,
        SERVANT,
        GEM,
        SKILL,
        WING,
        MOUNT,
    }

    // Why the advice opens.
    public enum OpenType
    {
        NONE,
        REVIVE,
        DUNGEON,
        PKLOSEPVP,
        PKLOSE3V3,
    }

    const float COOL_DOWN_TIME = 3.0f;      // seconds without notices after SetCoolDownFightPower

    public Dictionary<FPType, int> mFightPower = new Dictionary<FPType, int>();
    Dictionary<FPType, int> mLastFightPower = new Dictionary<FPType, int>();
    List<KeyValuePair<FPType, int>> mFPDiffer = new List<KeyValuePair<FPType, int>>();
    float mCoolDown = 0;
    OpenType mOpenType = OpenType.NONE;

    public List<KeyValuePair<FPType, int>> FPDifferList
    {
        get { return mFPDiffer; }
    }

    public OpenType CurOpenType
    {
        get { return mOpenType; }
    }

    public bool Init()
    {
        mFightPower.Clear();
        mLastFightPower.Clear();
        mFPDiffer.Clear();
        mCoolDown = 0;
        mOpenType = OpenType.NONE;
        return true;
    }

    // The next changes only set the baseline: no notice for COOL_DOWN_TIME.
    public void SetCoolDownFightPower()
    {
        mCoolDown = COOL_DOWN_TIME;
    }

    // Compares the parts with the last values and announces the changes.
    public void setFPDifferList()
    {
        mFPDiffer.Clear();
        foreach (KeyValuePair<FPType, int> kv in mFightPower)
        {
            int last;
            if (mLastFightPower.TryGetValue(kv.Key, out last) && last != kv.Value)
            {
                mFPDiffer.Add(new KeyValuePair<FPType, int>(kv.Key, kv.Value - last));
            }
            mLastFightPower[kv.Key] = kv.Value;
        }
        if (mFPDiffer.Count > 0 && mCoolDown <= 0)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgFightPointNotice>(false);
        }
    }

    // param: the revive type, which the advice doesn't need.
    public void setOpenType(OpenType type, object param)
    {
        mOpenType = type;
    }

    public void Tick(float delTime)
    {
        if (mCoolDown > 0)
        {
            mCoolDown -= delTime / 1000.0f;    // UEHostUser.Tick's milliseconds
        }
        // The advice waits for a living host in the world.
        if (mOpenType != OpenType.NONE)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host != null && !host.IsDead())
            {
                UEGlobal.GetUIMan().OpenDialog<DlgFightPower>(false);
                mOpenType = OpenType.NONE;
            }
        }
    }
}
