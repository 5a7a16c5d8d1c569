using UnityEngine;

// Moves the target from fromPostion to toPostion (in reverse the other way), local or world
public class UIChangePosition : UIChangeBase
{
    public Vector3 fromPostion;
    public Vector3 toPostion;
    public bool isLocal = true;

    protected override void Apply(float factor)
    {
        Vector3 pos = Vector3.Lerp(fromPostion, toPostion, factor);
        if (isLocal)
        {
            target.localPosition = pos;
        }
        else
        {
            target.position = pos;
        }
    }
}
