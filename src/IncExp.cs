public class IncExp
{
}
