/// <summary>
/// Completion counts that callers ask UEHostTask.IsTaskComplete for.
/// </summary>
public class TaskType
{
    public const int TT_FINISHED = 1;     // finished at least once
}
