// Cool time ids of UEHostCoolTime (the normal ones are below 100)
public class UECoolTime
{
    public class Cool_Time_Type
    {
        public const int CT_GOTO_COUPLE = 20;
    }
}
