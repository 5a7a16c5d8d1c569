public class UESacrificeMan
{
}
