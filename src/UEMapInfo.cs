public class UEMapInfo
{
}
