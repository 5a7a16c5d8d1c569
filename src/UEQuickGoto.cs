public class UEQuickGoto
{
}
