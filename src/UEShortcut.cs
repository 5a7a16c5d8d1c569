// A button of the shortcut bar; what it does when pressed is its kind's
public abstract class UEShortcut
{
    public abstract void Execute();
}
