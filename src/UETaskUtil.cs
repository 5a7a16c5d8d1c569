public class UETaskUtil
{
}
