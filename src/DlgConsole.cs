using UnityEngine;

/// <summary>
/// The debug console: a line typed in runs as a console command.
/// </summary>
public class DlgConsole : DlgPanel
{
    public UIInput input;

    public override void OnInit()
    {
        base.OnInit();
        if (input != null)
        {
            input.onSubmit.Add(new EventDelegate(OnSubmit));
        }
    }

    void OnSubmit()
    {
        if (input == null || string.IsNullOrEmpty(input.value))
        {
            return;
        }
        UEDebugCmd.instance.Execute(input.value);
        input.value = string.Empty;
    }
}
