// Purpose byte of the wing info reply (UEGSS2CWingInfo.purpose), as UEGSS2CWingInfo.WingInfoCmdPurpose
public enum WING_CMD_TYPE
{
    E_WING_CMD_SYNC = 0,
    E_WING_CMD_OPEN = 1,
}

// Operation byte of UEHostWing.RequestWing / UEC2SCmd.CmdWingSwitch
public enum HOST_WING_OPERTYPE
{
    E_HOST_WING_OPER_TAKEOFF = 0,
    E_HOST_WING_OPER_SWITCH = 1,
}
