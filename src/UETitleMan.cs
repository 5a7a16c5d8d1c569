public class UETitleMan
{
}
