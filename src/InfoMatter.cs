using UnityEngine;

// A matter (mine, drop, money, dynamic object) as the server sends it into sight
public class InfoMatter
{
    public long mid;
    public uint tid;
    // 0 mine, 1 dynamic object, 2 item, 16 money
    public int type;
    public Vector3 pos;
    // 0 keeps the matter on the ground
    public int positionType;
    // compressed horizontal direction, 0 for none
    public byte sdir;
}
