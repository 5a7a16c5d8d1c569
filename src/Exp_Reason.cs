/// <summary>
/// Why experience was gained.
/// </summary>
public enum Exp_Reason
{
	TASK = 1,
	EXPCOMPENSATION = 2,
}
