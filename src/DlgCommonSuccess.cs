using UnityEngine;

/// <summary>
/// Dialog that shows a common success screen
/// </summary>
public class DlgCommonSuccess : DlgPanel
{
}
