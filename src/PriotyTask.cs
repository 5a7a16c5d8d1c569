/// <summary>
/// A task with the priority of the activity it belongs to, for picking the task to trace.
/// </summary>
public class PriotyTask
{
    public uint id { get; set; }
    public uint priority { get; set; }
}
