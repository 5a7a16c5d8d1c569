using UnityEngine;
using BelraVex;

/// <summary>
/// just for skill,because of it's size,need ignore inner father widget's bound,and need calculate the inner child widget's bound
/// </summary>
public class DlgScrollCell : DlgGridCell
{
    public UIWidget[] ContentIgnoreWidgets = null;
    public GameObject[] ContentIgnoreParent = null;
    /// <summary>
    /// add a container ignore mark for any UIWIdget that does not need to be included in bounds
    /// </summary>
    public void InitIgnoreContents()
    {
        if (ContentIgnoreWidgets != null && ContentIgnoreWidgets.Length > 0)
        {
            for (int i = 0; i < ContentIgnoreWidgets.Length; i++)
            {
                if (ContentIgnoreWidgets[i] != null && ContentIgnoreWidgets[i].gameObject != null)
                {
                    // false marks only the widget itself; true on parents marks their children
                    // too.
                    NGUIMath.AddContentIgnoreMark(ContentIgnoreWidgets[i].gameObject, false);
                }
            }
        }
        if (ContentIgnoreParent != null && ContentIgnoreParent.Length > 0)
        {
            for (int i = 0; i < ContentIgnoreParent.Length; i++)
            {
                if (ContentIgnoreParent[i] != null && ContentIgnoreParent[i].gameObject != null)
                {
                    NGUIMath.AddContentIgnoreMark(ContentIgnoreParent[i].gameObject, true);
                }
            }
        }
        // Objects that are shown by selection changes are also left out, so selecting a cell does
        // not change the bounds.
        for (int i = 0; i < _selectChanges.Length; i++)
		{
            if(_selectChanges[i] != null && _selectChanges[i]._selectType == SelectChange.SelectType.ActiveObj && _selectChanges[i]._target != null)
            {
                NGUIMath.AddContentIgnoreMark(_selectChanges[i]._target.gameObject, false);
            }
		}
    }
}
