/// <summary>
/// Why experience was gained: the reasons UEGSS2CReceiveExp.ReasonType carries.
/// </summary>
public enum Exp_Reason
{
	TASK = UEGSS2CReceiveExp.ReasonType.TASK,
	EXPCOMPENSATION = UEGSS2CReceiveExp.ReasonType.COMPENSATE_EXP,
}
