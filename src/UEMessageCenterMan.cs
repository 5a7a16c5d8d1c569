public class UEMessageCenterMan
{
    public class InviteInfo
    {
    }
    public class MessageDelegate
    {
    }
}
