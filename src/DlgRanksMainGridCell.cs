/*
 * Displays a sub ranking entry's name in its label, when the label is assigned.
 */
using UnityEngine;

public class DlgRanksMainGridCell : DlgGridCell
{
    public UILabel NameLabel;

    public void Init(int index, UIDataRank data)
    {
        if (NameLabel != null)
        {
            NameLabel.text = data.name;
        }
    }
}
