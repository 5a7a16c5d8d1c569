using UnityEngine;

/// <summary>
/// The wedding parade: the couple ride from where they are to the parade's end points (the
/// married config's male and female end positions), arriving when the cruise that started at
/// the server's start time ends. A player who comes late joins at the point in time the parade
/// has reached. The server's end of the cruise ends it for both.
/// </summary>
public class UEWeddingCarMan : UEManager
{
    public UEWeddingCarMan(UEWorld world)
        : base(world)
    {
        idManger = MAN_TYPE.MAN_WEDDING_CAR;
    }

    // startTime in server seconds
    public void Parade(long brideId, long groomId, long startTime, int weddingIndex)
    {
        MARRIED_CONFIG conf = UEDataUtil.GetMarryConfig();
        if (conf == null)
        {
            return;
        }
        long passed = UETimeUtil.GetTime() - startTime;
        int leftMs = (int)(conf.cruise_duration - passed) * 1000;
        if (leftMs <= 0)
        {
            return;
        }
        ParadePlayer(groomId, new Vector3(conf.male_path_end_pos[0], conf.male_path_end_pos[1], conf.male_path_end_pos[2]), leftMs);
        ParadePlayer(brideId, new Vector3(conf.female_path_end_pos[0], conf.female_path_end_pos[1], conf.female_path_end_pos[2]), leftMs);
    }

    public void EndParade(long brideId, long groomId)
    {
        EndParadePlayer(groomId);
        EndParadePlayer(brideId);
    }

    private void EndParadePlayer(long cid)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.CID == cid)
        {
            UEHoststateWeddingParade hostState = host.FSM.GetCurStateAs_WeddingParade();
            if (hostState != null)
            {
                hostState.EndParade();
            }
            return;
        }
        UEElsePlayer player = UEGlobal.GetElsePlayer(cid);
        UEElsePlayerStateWeddingParade state = player != null ? player.FSM.GetCurStateAs_WeddingParade() : null;
        if (state != null)
        {
            state.EndParade();
        }
    }

    private void ParadePlayer(long cid, Vector3 endPos, int leftMs)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && host.CID == cid)
        {
            host.FSM.OnEvent(EVENT_ID.EVENT_WEDDINGPARADE);
            UEHoststateWeddingParade hostState = host.FSM.GetCurStateAs_WeddingParade();
            if (hostState != null)
            {
                hostState.MoveToEndParade(endPos, leftMs);
            }
            return;
        }
        UEElsePlayer player = UEGlobal.GetElsePlayer(cid);
        if (player != null)
        {
            player.FSM.OnEvent(EVENT_ID.EVENT_WEDDINGPARADE);
            UEElsePlayerStateWeddingParade state = player.FSM.GetCurStateAs_WeddingParade();
            if (state != null)
            {
                state.MoveToEndParade(endPos, leftMs);
            }
        }
    }
}
