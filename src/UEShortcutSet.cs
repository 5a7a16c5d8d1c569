/*
 * Holds one bar's shortcuts keyed by button id; setting a null shortcut removes the entry, and
 * looking up an id with no entry gives null.
 */
using System.Collections.Generic;

// The shortcuts of a bar, by button id
public class UEShortcutSet
{
    private Dictionary<int, UEShortcut> mShortcuts = new Dictionary<int, UEShortcut>();

    public UEShortcut GetShortcut(int id)
    {
        UEShortcut sc;
        mShortcuts.TryGetValue(id, out sc);
        return sc;
    }

    public void SetShortcut(int id, UEShortcut sc)
    {
        if (sc == null)
        {
            mShortcuts.Remove(id);
        }
        else
        {
            mShortcuts[id] = sc;
        }
    }

    public void RemoveAllShortcuts()
    {
        mShortcuts.Clear();
    }
}
