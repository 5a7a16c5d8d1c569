public class UEHostNoticeArrowMan
{
}
