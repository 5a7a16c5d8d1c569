// A message posted to the game run (UEGameRun.PostMessage) and handed to its receiver:
// id is a UEDEFINE.MSG_WRD or MSG_ID value, param1..param4 its arguments (screen
// positions and axes in 16.16 fixed point), param0 the poster's own argument
public class UEMsg
{
    public uint id;
    public int param0;
    public int param1;
    public int param2;
    public int param3;
    public int param4;

    public UEMsg(uint id, int param0, int param1, int param2, int param3, int param4)
    {
        this.id = id;
        this.param0 = param0;
        this.param1 = param1;
        this.param2 = param2;
        this.param3 = param3;
        this.param4 = param4;
    }
}
