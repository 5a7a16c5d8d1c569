using UnityEngine;

/// <summary>
/// Dialog that is a common dialog box
/// </summary>
public class DlgNormalDialog : DlgPanel
{
}
