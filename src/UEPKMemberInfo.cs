public class UEPKMemberInfo
{
}
