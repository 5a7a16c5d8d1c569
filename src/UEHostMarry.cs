public class UEHostMarry
{
}
