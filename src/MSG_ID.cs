// Messages the host player handles (UEHostPlayer.ProcessMessage); the numbers are those of
// the world messages that carry them (UEDEFINE.MSG_WRD)
public enum MSG_ID : uint
{
    MSG_HP_PUSHMOVE = 100,
    MSG_HP_AUTOSELECT = 102,
    MSG_HP_TAP = 103,
    MSG_HP_JUMP = 105,
    MSG_CASTSKILL = 106,
}
