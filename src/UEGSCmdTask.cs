/// <summary>
/// Registration point for task commands. The server of this tree sends none, so no handler is
/// registered; UEGSCmdHandler calls it with the other modules.
/// </summary>
public class UEGSCmdTask
{
    // 注册
    public static void RegistGSCmdTask(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }
    }
}
