public class PlayerDef
{
}
