/*
 * Grid cell that writes a tab name into its label when a label is assigned.
 */
using UnityEngine;

public class DlgTabCell : DlgGridCell
{ 
    public UILabel _name;

	public void Init(string name)
    {
        if (_name != null)
        {
            _name.text = name;
        }
	}
}
