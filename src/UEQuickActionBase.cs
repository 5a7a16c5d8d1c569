public class UEQuickActionBase
{
}
