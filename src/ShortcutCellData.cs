/// <summary>
/// One skill of a shortcut's combo chain: its rune cell config (premise skill and the time the
/// chain waits for it).
/// </summary>
public class ShortcutCellData
{
    public RuneSkillCell baseData;

    public ShortcutCellData(RuneSkillCell cell)
    {
        baseData = cell;
    }
}
