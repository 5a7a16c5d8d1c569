public class UEHostUserSkin
{
}
