/*
 * Holds the label that shows a single QTE damage value.
 */
using UnityEngine;

public class DlgQTEDamageCell : DlgChild
{
    public UILabel _damageText;
}
