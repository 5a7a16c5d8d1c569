public class UELocalInfo
{
}
