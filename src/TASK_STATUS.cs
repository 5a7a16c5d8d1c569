// Task state a region event requires
public enum TASK_STATUS
{
    STATUS_FINISHED = 0,
    STATUS_UNDERWAY = 1,
    STATUS_OTHER = 2,
}
