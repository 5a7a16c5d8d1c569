public class PriotyTask
{
}
