public class UEObserveMan
{
}
