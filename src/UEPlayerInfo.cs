public class UEPlayerInfo
{
}
