using System;

// a vector kept as plain data by the serializer
[Serializable]
public class VECTOR3
{
    public float x;
    public float y;
    public float z;
}
