public class GLink
{
}
