using System;
using System.Globalization;

/// <summary>
/// One row of a UI data table. A row is a line of tab-separated columns; ReadData reads them in
/// order with the Read* calls, the id first. A column that is missing or can't be read gives 0 or
/// an empty string.
/// </summary>
public class UIDataBase
{
    public int id;

    private string[] mColumns;
    private int mColumn;

    // Fills the row from its columns; false when ReadData fails.
    public bool Load(string[] columns)
    {
        mColumns = columns;
        mColumn = 0;
        bool ok = ReadData();
        mColumns = null;
        return ok;
    }

    protected virtual bool ReadData()
    {
        id = ReadInt();
        return true;
    }

    string NextColumn()
    {
        if (mColumns == null || mColumn >= mColumns.Length)
        {
            mColumn++;
            return string.Empty;
        }
        return mColumns[mColumn++];
    }

    protected int ReadInt()
    {
        int value;
        int.TryParse(NextColumn().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    protected uint ReadUInt()
    {
        uint value;
        uint.TryParse(NextColumn().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    protected float ReadFloat()
    {
        float value;
        float.TryParse(NextColumn().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    // The column as it is; "\n" written in it stands for a line break.
    protected string ReadString()
    {
        return NextColumn().Replace("\\n", "\n");
    }

    // The column is a key of the string table; its text.
    protected string ReadStringByID()
    {
        string key = NextColumn().Trim();
        if (key.Length == 0)
        {
            return string.Empty;
        }
        return UEGlobal.GetString(key);
    }
}
