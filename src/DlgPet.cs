/*
 * Panel that shows the DlgMount dialog as soon as it is initialized.
 */
using UnityEngine;

internal class DlgPet : DlgPanel
{
    public DlgPet()
    {
    }

    public override void OnInit()
    {
        base.OnInit();

        this.GetDialog<DlgMount>().Show();
    }
}
