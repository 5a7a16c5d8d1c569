public class UELeagueDinner
{
}
