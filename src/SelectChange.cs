using UnityEngine;

/// <summary>
/// What a cell changes when it is selected: ActiveObj shows the target while the cell is selected
/// and hides it otherwise.
/// </summary>
[System.Serializable]
public class SelectChange
{
    public enum SelectType
    {
        ActiveObj = 0,
    }

    public SelectType _selectType = SelectType.ActiveObj;
    public Transform _target;
}
