/*
 * Byte bit flags for new-notification kinds; combined with OR, chat plus mail is 0x03.
 */
namespace GNET
{
public class NEW_NOTIFY_FLAG
{ 
              
    public static readonly byte		FRIEND_CHAT_MSG		= 0x01;            
    public static readonly byte		MAIL                = 0x02;
}
}
