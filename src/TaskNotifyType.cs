/// <summary>
/// What a task notify (UEC2SCmd.UEGSC2STaskNotify) asks the server to do; the numbers are the
/// server's: 1 claims the award, 4 accepts the task.
/// </summary>
public enum TaskNotifyType
{
    GetReward = 1,
    GiveUp = 2,
    Accept = 4,
    DoRefresh = 5,      // refresh the bounty board
    Wipeout = 6,        // finish a task at once (sweep)
}
