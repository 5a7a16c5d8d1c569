/// <summary>
/// Registration point for sub-object (summoned object, trap) commands. The server of this tree
/// sends none, so no handler is registered; UEGSCmdHandler calls it with the other modules.
/// </summary>
public class UEGSCmdSubObj
{
    // 注册
    public static void RegistGSCmdMatter(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }
    }
}
