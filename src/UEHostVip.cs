public class UEHostVip
{
}
