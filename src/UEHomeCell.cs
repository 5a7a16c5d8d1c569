using System.Collections.Generic;

/// <summary>
/// One cell of the house grid: its put mask (bits cleared while a piece stands in it, bit 0x2
/// set while a raisable piece allows others on top), height and the pieces in it.
/// specialFurnitureIDs[0] is the raised piece, [1] the floor piece (-1 none).
/// </summary>
public class UEHomeCell
{
    public uint mask;
    public float height;
    public List<int> otherIds = new List<int>();
    public int[] specialFurnitureIDs = new int[] { -1, -1 };

    public bool IsFurnitureIdIn(int mid)
    {
        return otherIds.Contains(mid);
    }
}
