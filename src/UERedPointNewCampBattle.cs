using UnityEngine;

/// <summary>
/// A flag-driven New point that registers no buttons, so GetRedPointBtns returns an empty list.
/// </summary>
public class UERedPointNewCampBattle : UERedPointNewBase
{
    public UERedPointNewCampBattle()
    {
    }

    protected override void SetRedPointBtns()
    {

    }
}
