public class ET
{
    public enum ERR
    {
    }
}
