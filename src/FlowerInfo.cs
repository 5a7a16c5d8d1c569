/// <summary>
/// One choice of how many flowers to send (SPECIAL_ID_CONFIG.send_flowers).
/// </summary>
public class FlowerInfo
{
	public int flowerNum;
}
