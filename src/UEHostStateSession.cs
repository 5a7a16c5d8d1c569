/// <summary>
/// A session state with no behaviour of its own: Tick and OnEvent_Trace defer to UEHostState, and
/// SessionID is privately set.
/// </summary>
public class UEHostStateSession : UEHostState
{
    public UEHostStateSession( UEHostFSM fsm ) : base( fsm )
    {
        idState = STATE_ID.STATE_SESSION;
    }

    public int SessionID { get; private set; }

    public override bool Tick( uint deltime )
    {
        return base.Tick( deltime );
    }

    public override EVENT_RET OnEvent_Trace()
    {
        return base.OnEvent_Trace();
    }
}
