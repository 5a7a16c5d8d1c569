public class UEFriendMan
{
    public class ENEMY : ROLE_BASE
    {
    }
    public class FRIEND : ROLE_BASE
    {
    }
    public class BLACK : ROLE_BASE
    {
    }
    public class ROLE_BASE
    {
    }
}
