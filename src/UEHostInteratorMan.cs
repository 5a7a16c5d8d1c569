using System.Collections.Generic;

/// <summary>
/// Whom the host has fought with lately: each interaction is kept for a while after the last hit.
/// A player (not in a duel) among them puts the host into PVP.
/// </summary>
public class UEHostInteratorMan
{
    // ms an interaction is kept after its last hit
    private const uint KEEP_TIME = 10000;

    private Dictionary<long, UEHostInterator> mInterators = new Dictionary<long, UEHostInterator>();
    private List<long> mRemoveList = new List<long>();

    public void AddInterator(long id, INTERACT_TYPE type, bool inDuel)
    {
        if (id <= 0)
        {
            return;
        }
        UEHostInterator interator;
        if (!mInterators.TryGetValue(id, out interator))
        {
            interator = new UEHostInterator(id);
            mInterators.Add(id, interator);
        }
        interator.InteractType = type;
        interator.InDuel = inDuel;
        interator.LeftTime = KEEP_TIME;
    }

    public UEHostInterator GetInterator(long id)
    {
        UEHostInterator interator;
        mInterators.TryGetValue(id, out interator);
        return interator;
    }

    // The host fights another player outside a duel
    public bool IsInPVPInteraction()
    {
        foreach (UEHostInterator interator in mInterators.Values)
        {
            if (!interator.InDuel && UENetDef.IsPlayerID(interator.ID) &&
                (interator.InteractType == INTERACT_TYPE.ATTACK_HOST || interator.InteractType == INTERACT_TYPE.HOST_ATTACK))
            {
                return true;
            }
        }
        return false;
    }

    public void Tick(uint delTime)
    {
        mRemoveList.Clear();
        foreach (UEHostInterator interator in mInterators.Values)
        {
            if (interator.LeftTime > delTime)
            {
                interator.LeftTime -= delTime;
            }
            else
            {
                mRemoveList.Add(interator.ID);
            }
        }
        for (int i = 0; i < mRemoveList.Count; i++)
        {
            mInterators.Remove(mRemoveList[i]);
        }
    }
}
