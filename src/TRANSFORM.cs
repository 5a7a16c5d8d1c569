/*
 * Serializable container for three VECTOR3 fields, x, y and z, with no behaviour.
 */
using System;

[Serializable]
public class TRANSFORM
{
    public VECTOR3 x;
    public VECTOR3 y;
    public VECTOR3 z;
    public TRANSFORM()
    {
    }
}
